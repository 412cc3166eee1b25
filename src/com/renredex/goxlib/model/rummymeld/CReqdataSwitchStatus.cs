/*
 * Status-switch message that works in both directions. Pack writes screen_index as an int and
 * Unpack reads it back from the same key, so a packed object unpacks to the same screen_index.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
    public class CReqdataSwitchStatus : SerializableSFSType, IQWebGLWrapper
    {
        public static string COMMAND_NAME = "REQ_SWITCH_STATUS";

        public int screen_index = 0;

        public CReqdataSwitchStatus()
        {
        }

        public SFSObject Pack()
        {
            SFSObject sfs = new SFSObject ();

            sfs.PutInt ("screen_index", screen_index);
            return sfs;
        }

        public void Unpack(ISFSObject p_data)
        {
            screen_index =p_data.GetInt("screen_index");
        }
    }
}
