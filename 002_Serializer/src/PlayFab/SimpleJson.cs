namespace PlayFab
{
	using PlayFab.Json;

	public class SimpleJson
	{
		/// <summary>
		/// Every static method forwards here, so assigning Instance changes conversion for all
		/// callers; assigning null makes them throw NullReferenceException.
		/// </summary>
		private static ISerializer _instance = new SimpleJsonInstance();

		/// <summary>
		/// Get or set the access to SimpleJson singleton. 
		/// Use this to get access to DeserializeObject, SerializeObject
		/// </summary>
		public static ISerializer Instance
		{
			get { return _instance; }
			set { _instance = value; }
		}

		/// <summary>
		/// Parses the string json into a value and casts the value to T
		/// </summary>
		/// <typeparam name="T">Generic type to cast the output to</typeparam>
		/// <param name="json">A JSON string.</param>
		public static T DeserializeObject<T>(string json)
		{
			return _instance.DeserializeObject<T>(json);
		}

		/// <summary>
		/// The strategy is typed as object so the interface names no strategy type; the
		/// implementation casts it.
		/// </summary>
		public static T DeserializeObject<T>(string json, object jsonSerializerStrategy)
		{
			return _instance.DeserializeObject<T>(json, jsonSerializerStrategy);
		}

		public static string SerializeObject(object json)
		{
			return _instance.SerializeObject(json);
		}

		public static string SerializeObject(object json, object jsonSerializerStrategy)
		{
			return _instance.SerializeObject(json, jsonSerializerStrategy);
		}
	}
}
