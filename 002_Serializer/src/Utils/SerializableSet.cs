using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Utils
{
    [System.Serializable]
    public class SerializableSet<T> : HashSet<T>, ISerializable
    {
        // Default constructor.
        public SerializableSet()
            : base()
        {
        }

        // This special serialization constructor is needed to make the set serializable.
        public SerializableSet(SerializationInfo info, StreamingContext context)
        {
            // The set is stored as a List under the "setaslist" key. The reading code and
            // GetObjectData must use the same key and type.
            List<T> tempList = (List<T>)info.GetValue("setaslist", typeof(List<T>));
            this.UnionWith(tempList);
        }

        // Serialization function.
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // We need to convert this to a list to be able to serialize in this case
            info.AddValue("setaslist", new List<T>(this), typeof(List<T>));
        }
    }
}
