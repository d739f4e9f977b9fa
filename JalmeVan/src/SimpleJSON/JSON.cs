/*
 * Provides JSON.Parse, a static shortcut that returns JSONNode.Parse's result.
 */
using System.Diagnostics.CodeAnalysis;

namespace SimpleJSON {
    public static class JSON {
        public static JSONNode Parse(string aJSON) {
            return JSONNode.Parse(aJSON);
        }
    }
}
