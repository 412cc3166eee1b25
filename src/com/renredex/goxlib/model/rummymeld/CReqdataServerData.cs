/*
 * Server-data request with no payload. Pack returns a new SFSObject with no keys, and Unpack reads
 * nothing back.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
    public class CReqdataServerData : SerializableSFSType, IQWebGLWrapper
    {
        public static string COMMAND_NAME = "REQ_SERVER_DATA";
        
        public CReqdataServerData()
        {
        }

        public SFSObject Pack()
        {
            SFSObject sfs = new SFSObject ();

            return sfs;
        }

        public void Unpack(ISFSObject p_data)
        {
         
        }
    }
}
