// Stand-in for SmartFoxServer 2X client's Sfs2X.Entities.Data.SFSObject: keyed values; a missing key reads as 0, false or null; plain JSON in and out.
using System.Collections.Generic;
using System.Text.Json;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Typed access covers only bool, int, long, UTF string, int array, string array, object and
    /// array; the real SFSObject also has getters and putters for bytes, shorts, floats, doubles,
    /// byte arrays and serialized classes.
    /// </summary>
    public class SFSObject : ISFSObject
    {
        internal readonly Dictionary<string, object> Data = new Dictionary<string, object>();

        /// <summary>Builds an object from a JSON object text; anything else is a JsonException.</summary>
        public static SFSObject NewFromJsonData(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                    throw new JsonException("SFSObject JSON must be an object: " + json);
                return (SFSObject)SFSValue.FromJson(document.RootElement);
            }
        }

        internal void PutElement(string key, object value)
        {
            Data[key] = value;
        }

        private object Element(string key)
        {
            object value;
            return key != null && Data.TryGetValue(key, out value) ? value : null;
        }

        public bool ContainsKey(string key) { return key != null && Data.ContainsKey(key); }
        public bool IsNull(string key) { return Element(key) == null; }
        public int Size() { return Data.Count; }

        public bool GetBool(string key) { return SFSValue.ToBool(Element(key)); }
        public int GetInt(string key) { return (int)SFSValue.ToLong(Element(key)); }
        public long GetLong(string key) { return SFSValue.ToLong(Element(key)); }
        public string GetUtfString(string key) { return SFSValue.ToUtfString(Element(key)); }
        public int[] GetIntArray(string key) { return SFSValue.ToIntArray(Element(key)); }
        public string[] GetUtfStringArray(string key) { return SFSValue.ToUtfStringArray(Element(key)); }
        public ISFSObject GetSFSObject(string key) { return Element(key) as ISFSObject; }
        public ISFSArray GetSFSArray(string key) { return SFSValue.ToSFSArray(Element(key)); }

        public void PutBool(string key, bool val) { PutElement(key, val); }
        public void PutInt(string key, int val) { PutElement(key, val); }
        public void PutLong(string key, long val) { PutElement(key, val); }
        public void PutUtfString(string key, string val) { PutElement(key, val); }
        public void PutIntArray(string key, int[] val) { PutElement(key, val); }
        public void PutSFSObject(string key, ISFSObject val) { PutElement(key, val); }
        public void PutSFSArray(string key, ISFSArray val) { PutElement(key, val); }

        public string ToJson() { return SFSValue.ToJson(this); }

        public override string ToString() { return ToJson(); }
    }
}
