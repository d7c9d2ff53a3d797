/*
 * Property attribute with no fields or arguments, used as a marker on serialized fields.
 */
using UnityEngine;

namespace CalbeDex
{
    public class ReadOnlyInInspector : PropertyAttribute
    {
        public ReadOnlyInInspector()
        {
        }
    }
}
