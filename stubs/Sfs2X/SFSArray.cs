// Stand-in for SmartFoxServer 2X client's Sfs2X.Entities.Data.SFSArray: an ordered list of values, read with the same coercion as SFSObject; plain JSON array.
using System.Collections;
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    public class SFSArray : ISFSArray
    {
        internal readonly List<object> Elements = new List<object>();

        internal void AddElement(object value)
        {
            Elements.Add(value);
        }

        public int Size() { return Elements.Count; }

        public int[] GetIntArray(int index) { return SFSValue.ToIntArray(Elements[index]); }
        public ISFSObject GetSFSObject(int index) { return Elements[index] as ISFSObject; }

        public void AddIntArray(int[] val) { AddElement(val); }
        public void AddSFSObject(ISFSObject val) { AddElement(val); }

        public IEnumerator GetEnumerator() { return Elements.GetEnumerator(); }

        public string ToJson() { return SFSValue.ToJson(this); }

        public override string ToString() { return ToJson(); }
    }
}
