/*
 * Trump-declare request. Unlike its sibling requests, COMMAND_NAME here is a const, so its value
 * is compiled into callers. Pack builds a new SFSObject with no keys, and Unpack reads nothing.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
    public class CReqdataIngameTrumpDeclare : SerializableSFSType, IQWebGLWrapper
    {
        public const string COMMAND_NAME = "REQ_INGAME_TRUMP_DECLARE";

        public long token = 0;

        public CReqdataIngameTrumpDeclare()
        {
        }

        public SFSObject Pack()
        {
            SFSObject sfs = new SFSObject ();

            return sfs;
        }

        public  void Unpack(ISFSObject p_data)
        {
        }
    }
}
