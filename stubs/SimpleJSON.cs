// Stand-in for the rest of the SimpleJSON library, whose JSONArray is in src/SimpleJSON: the node base
// with plain defaults, the lazy creator and the binary tag. No parser: nothing calls one.
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON {
    public enum JSONBinaryTag { Array = 1 }

    public class JSONNode {
        public virtual JSONNode this[int aIndex] { get => null; set { } }
        public virtual JSONNode this[string aKey] { get => null; set { } }
        public virtual int Count => 0;
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }

        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual JSONNode Remove(int aIndex) => null;
        public virtual JSONNode Remove(JSONNode aNode) => aNode;
        public virtual string ToString(string aPrefix) => ToString();
        public virtual void Serialize(BinaryWriter aWriter) { }
    }

    // Stands for a node that is not there yet; it keeps the node it was asked from.
    public class JSONLazyCreator : JSONNode {
        JSONNode _node;

        public JSONLazyCreator(JSONNode aNode) { _node = aNode; }
    }
}
