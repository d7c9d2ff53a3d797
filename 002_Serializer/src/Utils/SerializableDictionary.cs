/*
 * Lets a generic Dictionary round-trip through .NET ISerializable formatters by writing its pairs
 * as two parallel lists, "keys" and "values", and rebuilding the dictionary from them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;
using System.Xml.Schema;
using System;

namespace Utils
{
	[System.Serializable]
	public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializable
	{
		public SerializableDictionary ()
		{

		}
		
		/// <summary>
		/// Restores pairs from the two lists by index; unequal counts throw, and a repeated key
		/// makes Add throw.
		/// </summary>
		public SerializableDictionary (SerializationInfo info,
		                           StreamingContext context)
		{
			List<TKey> keys = (List<TKey>)info.GetValue("keys", typeof(List<TKey>));
			List<TValue> values = (List<TValue>)info.GetValue("values", typeof(List<TValue>));
			
			if (keys.Count != values.Count) 
			{
				throw new System.Exception(string.Format("Found {0} keys and {1} values in deserialized dictinoary", keys.Count, values.Count));
			}
			
			for (int i = 0; i < keys.Count; ++i)
			{
				this.Add(keys[i], values[i]);
			}
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData (SerializationInfo info,
		                                   StreamingContext context)
		{
			List<TKey> keys = new List<TKey>();
			List<TValue> values = new List<TValue>();
			
			// One pass fills both lists, so keys[i] and values[i] always come from the same pair.
			foreach(KeyValuePair<TKey, TValue> pair in this)
			{
				keys.Add (pair.Key);
				values.Add (pair.Value);
			}
			
			info.AddValue("keys", keys, typeof(List<TKey>));
			info.AddValue("values", values, typeof(List<TValue>));
		}
	}
}
