/*
 * Static entry point that hands a JSON string to JSONNode.Parse and returns the parsed node.
 */
using SimpleJSON;

namespace CalbeDex.SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    } // End of JSON
}
