using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
    /// <summary>
    /// The class name differs from its command string, "REQ_LOBBYONDEMAND".
    /// Search by that string, not by class name.
    /// </summary>
    public class CReqLeaderboardsOnDemand : SerializableSFSType, IQWebGLWrapper
    {
		public static string COMMAND_NAME = "REQ_LOBBYONDEMAND";
    
        public CReqLeaderboardsOnDemand()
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
