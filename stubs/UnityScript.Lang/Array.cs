// Stand-in for UnityScript.Lang.Array, the dynamic array of Unity's script runtime: only the members the scripts call.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        List<object> items = new List<object>();

        public Array()
        {
        }

        public Array(IEnumerable values)
        {
            foreach (object v in values) items.Add(v);
        }

        public object this[int i] { get { return items[i]; } }

        public int Count { get { return items.Count; } }
        public int length { get { return items.Count; } }

        public void Add(object v) { items.Add(v); }
        public void Push(object v) { items.Add(v); }
        public void RemoveAt(int i) { items.RemoveAt(i); }
        public void Clear() { items.Clear(); }

        // A real array of the given element type, as the engine's runtime returns.
        public System.Array ToBuiltin(System.Type type)
        {
            System.Array result = System.Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++) result.SetValue(items[i], i);
            return result;
        }
    }
}
