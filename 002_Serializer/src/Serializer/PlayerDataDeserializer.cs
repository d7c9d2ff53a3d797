/*
 * Turns an NSKeyedArchiver-style property list into a PlayerDataObject. DeserializeBytes gets a
 * Hashtable from NSCodingDeserializer, keeps its "$objects" array and the root UID from "$top",
 * and asks ReadItem to rebuild the root. ReadItem works recursively: every UID is an index into
 * that array. Dictionaries, arrays, sets and strings become collection or string values, and the
 * listed game classes are created with their public fields filled by reflection from matching
 * keys. The player data is then taken from the first element of the root's "playerData" or "pd"
 * array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Utils;

namespace Serializer
{
	public class PlayerDataDeserializer
	{
		private PlayerDataObject data;
		private ArrayList objectList;
		private object rootItem;
		/// <summary>
		/// ulong.MaxValue marks that no root UID was found, so ReadItem is not called.
		/// </summary>
		private ulong rootItemIndex = ulong.MaxValue;
		public PlayerDataDeserializer()

		{
		}
		
		public PlayerDataObject DeserializeBytes(byte[] bytes)
		{
			NSCodingDeserializer deserializer = new NSCodingDeserializer();
			object codingObject = deserializer.Deserialize(bytes);

			if (codingObject is Hashtable)
			{
				Hashtable hashOfPlist = (Hashtable) codingObject;    
			
				foreach (DictionaryEntry entry in hashOfPlist)                    
				{
					// $objects holds every archived object; $top maps "root" to the UID of the top
					// object.
					if (entry.Key.ToString() == "$objects")
					{
						objectList = (ArrayList) entry.Value;
					}
					else if (entry.Key.ToString() == "$top")
					{
						Hashtable topHash = (Hashtable)entry.Value;
						// UIDs are unboxed as UInt64, so a root value of any other boxed type
						// throws an InvalidCastException.
						rootItemIndex = (UInt64)topHash["root"];
					}
				}
				
				if (rootItemIndex != ulong.MaxValue)
				{
					rootItem = ReadItem((int)rootItemIndex);
				}
			}
			else
			{
				Debug.Log ("Object is a " + codingObject.GetType().ToString());
			}

			if (rootItem != null && rootItem is Hashtable)
			{
				Hashtable table = (Hashtable) rootItem;
				                
				foreach (DictionaryEntry entry in table)
				{
					// The root dictionary may hold the player data under either key; the first
					// non-empty array whose first element is a PlayerDataObject is used.
					if (entry.Key.ToString () == "playerData" || entry.Key.ToString () == "pd")
					{
						if (entry.Value is ArrayList)
						{
							ArrayList array = (ArrayList) entry.Value;

							int length = array.Count;
							if (length == 0)
							{
								continue;
							}
							
							object o = array[0];
							if (o is PlayerDataObject)
							{
								data = (PlayerDataObject)o;	
								break;
							}
						}
					}
				}
			}
			
			return data;
		}
		
		/// <summary>
		/// Resolves the entry at this index of the objects array to a value, following UIDs
		/// recursively; ints, longs, bools and strings come back as they are.
		/// </summary>
		object ReadItem(int index)
		{
			object rawItem = objectList[index];
			
			if (rawItem is int)
			{
				return (int)rawItem;
			}
			
			if (rawItem is long)
			{
				return (long)rawItem;
			}

			if (rawItem is string)
			{
				string stringValue = (string)rawItem;
				// The archive stores null as this marker string, so every reference to that entry
				// reads as null.
				if (stringValue == "$null")
				{
					return null;
				}
				return stringValue;
			}

			if (rawItem is bool)
			{
				return (bool) rawItem;
			}
			
			if (rawItem is Hashtable)
			{
				Hashtable hashTable = (Hashtable)rawItem;
                
				// $class is a UID pointing at another entry whose "$classname" names the archived
				// type.
				UInt64 classID = (UInt64)hashTable["$class"];
				object classObject = objectList[(int)classID];

				if (classObject is Hashtable == false)
				{
					Debug.Log("Error reading plist data, classdata is not Hashtable");
					return null;
				}
                
				Hashtable classHashtable = (Hashtable)classObject;
				string className = (string)classHashtable["$classname"];
				
				if (className == "NSDictionary" || className == "NSMutableDictionary")
				{
					Hashtable returnValue = new Hashtable();
					ArrayList keyList = (ArrayList)hashTable["NS.keys"];
					ArrayList valList = (ArrayList)hashTable["NS.objects"];
                
					// NS.keys and NS.objects are parallel UID lists; if their lengths differ, the
					// whole dictionary becomes null.
					if (keyList.Count != valList.Count)
					{
						Debug.Log("Error reading plist data, cdictionary has " + keyList.Count + " keys and " + valList.Count + " values");
						return null;
					}

					for (int i=0; i<keyList.Count; i++)
					{
						UInt64 keyUid = (UInt64)keyList[i];
						UInt64 valUid = (UInt64)valList[i];
                    
						// Hashtable.Add throws if two keys resolve to equal values.
						returnValue.Add(ReadItem((int)keyUid), ReadItem((int)valUid));
					}
                
					return returnValue;						
				}
                
				if (className == "NSArray" || className == "NSMutableArray")
				{
					ArrayList returnValue = new ArrayList();
					ArrayList objectList = (ArrayList)hashTable["NS.objects"];
                
					for (int i=0; i<objectList.Count; i++)
					{
						UInt64 uid = (UInt64)objectList[i];

						returnValue.Add(ReadItem((int)uid));
					}
                
					return returnValue;						
				}

				if (className == "NSSet" || className == "NSMutableSet")
				{
					SerializableSet<int> intSet = null;
					SerializableSet<string> stringSet = null;
					ArrayList objectList = (ArrayList)hashTable["NS.objects"];
					
					for (int i=0; i<objectList.Count; i++)
					{
						UInt64 uid = (UInt64)objectList[i];
						object readItem = ReadItem((int)uid);

						// The first element decides the set type: a string makes a string set,
						// anything else an int set. An empty set returns null.
						if (intSet == null && stringSet == null)
						{
							if (readItem is string)
							{
								stringSet = new SerializableSet<string>();
							}
							else
							{
								intSet = new SerializableSet<int>();
							}
						}

						if (readItem is string)
						{
							stringSet.Add((string)readItem);
						}
						else if (readItem is long)
						{
							// Integer elements arrive as long and are narrowed to int.
							intSet.Add((int)((long)readItem));
						}
						
						else
						{
							Debug.LogError("ArrayItem is " + readItem.GetType().Name);
						}
					}
                
					if (intSet != null)
					{
						return intSet;
					}
					else if (stringSet != null)
					{
						return stringSet;
					}
					
					return null;
				}

				if (className == "NSString" || className == "NSMutableString")
				{
					//nsstring tags do not reference any other tagged objects
					string returnValue = (string)hashTable["NS.string"];
					return returnValue;
				}
				

				// Only the class names below are rebuilt; any other name makes the object null.
				object classInstance = null;
				
				//Deserialization starts here
				if (className == "PlayerDataObject")
				{
					classInstance = new PlayerDataObject();
				}
				else if (className == "Mission")
				{
					classInstance = new Mission();
				}
				else if (className == "SaleIAP")
				{
					classInstance = new SaleIAP();
				}
				else if (className == "RoundSettings")
				{
					classInstance = new RoundSettings();
				}
				else if (className == "MissionPool")
				{
					classInstance = new MissionPool();
				}
				else if (className == "Statistics")
				{
					classInstance = new Statistics();
				}
				else if (className == "PlayerProfile")
				{
					classInstance = new PlayerProfile();
				}
				else if (className == "MissionEndCondition")
				{
					classInstance = new Mission.EndCondition();
				}
				else if (className == "MissionReward")
				{
					classInstance = new Mission.Reward();
				}
				else if (className == "SportsStatistics")
				{
					classInstance = new SportsStatistics();
				}
				else 
				{
					Debug.Log ("Error reading plist data, class " + className + " not found");
					return null;
				}

				// GetFields with no flags returns only public fields. Each field is looked up
				// under its own name, and an absent key leaves the constructor's value.
				FieldInfo[] fields = classInstance.GetType().GetFields ();
				foreach (FieldInfo f in fields)
				{
					string fieldName = f.Name;
					
					object val = hashTable[fieldName];
					
					if (val == null)
					{
						continue;
					}

					// A ulong is a UID and is resolved recursively. Plain integers arrive as Int64
					// and doubles as double, so they are narrowed to int and float before SetValue
					// assigns them to such fields.
					if (val is ulong)
					{
						ulong uidOfVal = (ulong)val;
						val = ReadItem((int)uidOfVal);
					}
					else if (val is Int64)
					{
						Int64 longVal = (Int64) val;
						val = (int) longVal;
					}
					else if (val is double)
					{
						double dVal = (double)val;
						val = (float) dVal;
					}
                
                if (val == null)
                {
                    Debug.Log("Value type: (null) target type: " + f.FieldType.Name);  
                }
                else
                {
                    Debug.Log("Value type: " + val.GetType().Name + " target type: " + f.FieldType.Name);  
                }
					// A real number stored for an int field is truncated, e.g. 3.7 becomes 3.
					if (val is float && f.FieldType == typeof(int))
					{
						float floatVal = (float) val;
						//Force cast value
						val = (int) floatVal;
						Debug.Log ("Force except single to int32");
					}

					Debug.Log ("Field name " + fieldName + " in object " + classInstance.GetType().Name);
					// Resolved collections are Hashtable or ArrayList and cannot be assigned to
					// typed fields, so they are copied according to the field type's name. Set
					// fields keep only Int64 items, as int.
					if ((val is ArrayList) && f.FieldType.Name.Contains("SerializableSet"))
					{
						Debug.Log ("Conversion from ArrayList to SerializableSet<int>");
						SerializableSet<int> listf = new SerializableSet<int>();

						ArrayList alist = (ArrayList)val;
						foreach (object item in alist)
						{
							if (item is Int64)
							{
								Int64 i64 = (Int64) item;								
								listf.Add ((int)i64);
							}
						}
						val = listf;
					}
					else if ((val is Hashtable) && f.FieldType.Name.Contains("SerializableDictionary"))
					{
						Debug.Log ("Conversion from Hashtable to SerializableDictionary<int, int>");
						SerializableDictionary<int, int> dictf = new SerializableDictionary<int, int>();
						
						
						Hashtable hashTableVal = (Hashtable) val;
						// Each key is cast to Int64 by the foreach, so a dictionary with any other
						// key type, such as strings, throws here.
						foreach (Int64 hashKey in hashTableVal.Keys)
						{
							Int64 hashValue = (Int64) hashTableVal[hashKey];
							dictf.Add((int)hashKey, (int)hashValue);
						}
						
						val = dictf;
					}
					else if (val is ArrayList && f.FieldType.Name.Contains("EndCondition[]"))
					{
						Debug.Log ("Conversion from ArrayList to Mission.EndCondition[]");
                    
						ArrayList alist = (ArrayList)val;
						// Only items of the matching class are copied; any other item leaves a
						// null slot at its position.
						Mission.EndCondition[] levelOptionArray = new Mission.EndCondition[alist.Count];
						for (int i=0; i<alist.Count; i++)
						{
							object o = alist[i];
							if (o is Mission.EndCondition)
							{
								levelOptionArray[i] = (Mission.EndCondition)o;
							}
						}
						val = levelOptionArray;
					}
					else if (val is ArrayList && f.FieldType.Name.Contains("Reward[]"))
					{
						Debug.Log ("Conversion from ArrayList to Mission.Reward[]");
                    
						ArrayList alist = (ArrayList)val;
						Mission.Reward[] levelOptionArray = new Mission.Reward[alist.Count];
						for (int i=0; i<alist.Count; i++)
						{
							object o = alist[i];
							if (o is Mission.Reward)
							{
								levelOptionArray[i] = (Mission.Reward)o;
							}
						}
						val = levelOptionArray;
					}
					
					
					else if ((val is ArrayList) && f.FieldType.Name.StartsWith("List"))
					{
						Debug.Log ("Conversion from ArrayList to List<int>");
						List<int> listf = new List<int>();

						ArrayList alist = (ArrayList)val;
						foreach (object item in alist)
						{
							if (item is Int64)
							{
								Int64 i64 = (Int64) item;								
								Debug.Log ("Add to list: " + i64);
								listf.Add ((int)i64);
							}
						}
						val = listf;
					}
					
					// Null values, e.g. from "$null" or an unknown class, leave the field
					// unchanged.
					if (val != null)
					{
						f.SetValue(classInstance, val);
					}
				}
				return classInstance;
			}
			
			return null;
		}
        
		/// <summary>
		/// Logs a table's key=value pairs one per line.
		/// </summary>
		private void PrintHashtableContents(Hashtable table)
		{
			foreach (DictionaryEntry entry in table)
			{
				Debug.Log(string.Format("{0}={1}", entry.Key, entry.Value));
			}
		}
        
		/// <summary>
		/// Logs each list item on its own line.
		/// </summary>
		private void PrintListContents(ArrayList list)
		{
			foreach (object entry in list)
			{
				Debug.Log(entry.ToString());
			}
		}

		
	}
}
