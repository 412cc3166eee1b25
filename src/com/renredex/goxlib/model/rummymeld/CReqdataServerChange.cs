/*
 * Server-change request. Pack carries server_id as an int under the "server_id" key. COMMAND_NAME
 * holds the command string, and Unpack reads nothing.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
    public class CReqdataServerChange : SerializableSFSType, IQWebGLWrapper
    {
        public static string COMMAND_NAME = "REQ_SERVER_CHANGE";

		public int server_id;
		
        public CReqdataServerChange()
        {
        }

		public SFSObject Pack()
        {
            SFSObject sfs = new SFSObject ();
			sfs.PutInt ("server_id", server_id);

            return sfs;
        }

		public void Unpack(ISFSObject p_data)
        {
         
        }
    }
}
