/*
 * Adapts the static PlayFab.Json.SimpleJson methods to the ISerializer interface, which the
 * PlayFab.SimpleJson wrapper uses by default. Strategy arguments arrive as object and are cast to
 * IJsonSerializerStrategy before being passed on.
 */
namespace PlayFab
{
	using PlayFab.Json;

	public class SimpleJsonInstance: ISerializer
	{
		public T DeserializeObject<T>(string json)
		{
			return PlayFab.Json.SimpleJson.DeserializeObject<T>(json);
		}

		public T DeserializeObject<T>(string json, object jsonSerializerStrategy)
		{
			// A null argument stays null, but any other non-strategy object throws
			// InvalidCastException here.
			var strategy = (IJsonSerializerStrategy)jsonSerializerStrategy;
			return PlayFab.Json.SimpleJson.DeserializeObject<T>(json, strategy);
		}

		public string SerializeObject(object json)
		{
			// The typed null picks the overload that takes a strategy.
			return PlayFab.Json.SimpleJson.SerializeObject(json, (IJsonSerializerStrategy)null);
		}

		public string SerializeObject(object json, object jsonSerializerStrategy)
		{
			var strategy = (IJsonSerializerStrategy)jsonSerializerStrategy;
			return PlayFab.Json.SimpleJson.SerializeObject(json, strategy);
		}
	}
}
