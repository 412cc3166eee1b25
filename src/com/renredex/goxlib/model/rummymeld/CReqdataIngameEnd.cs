/*
 * Request class whose COMMAND_NAME is REQ_INGAME_END. Pack builds a new SFSObject with no keys,
 * and Unpack is empty.
 */
using System.Collections;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CReqdataIngameEnd: SerializableSFSType, IQWebGLWrapper
	{

		public static string COMMAND_NAME = "REQ_INGAME_END";

		public ArrayList card_formations;

		public CReqdataIngameEnd()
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
