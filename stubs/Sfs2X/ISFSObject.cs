// Stand-in for SmartFoxServer 2X client's Sfs2X.Entities.Data.ISFSObject and ISFSArray: the typed key/value and list containers.
namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Declares a subset of Sfs2X's ISFSObject; the library interface also gets and puts shorts,
    /// floats, doubles and byte arrays.
    /// </summary>
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        bool IsNull(string key);
        int Size();

        bool GetBool(string key);
        int GetInt(string key);
        long GetLong(string key);
        string GetUtfString(string key);
        int[] GetIntArray(string key);
        string[] GetUtfStringArray(string key);
        ISFSObject GetSFSObject(string key);
        ISFSArray GetSFSArray(string key);

        void PutBool(string key, bool val);
        void PutInt(string key, int val);
        void PutLong(string key, long val);
        void PutUtfString(string key, string val);
        void PutIntArray(string key, int[] val);
        void PutSFSObject(string key, ISFSObject val);
        void PutSFSArray(string key, ISFSArray val);

        string ToJson();
    }

    public interface ISFSArray : System.Collections.IEnumerable
    {
        int Size();

        int[] GetIntArray(int index);
        ISFSObject GetSFSObject(int index);

        void AddIntArray(int[] val);
        void AddSFSObject(ISFSObject val);

        string ToJson();
    }
}
