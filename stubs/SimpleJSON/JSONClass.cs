// Stand-in for the SimpleJSON library: the JSON object node.
using System.Collections.Generic;
using System.Linq;

namespace SimpleJSON
{
    public class JSONClass : JSONNode
    {
        readonly OrderedDictionary<string, JSONNode> items = new OrderedDictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get { return items.TryGetValue(key, out JSONNode n) ? n : new JSONValue(this, key); }
            set { items[key] = value; }
        }

        public override void Remove(string key) { items.Remove(key); }

        public override string ToString()
        {
            return "{" + string.Join(",", items.Select(p => Quote(p.Key) + ":" + p.Value.ToString())) + "}";
        }
    }
}
