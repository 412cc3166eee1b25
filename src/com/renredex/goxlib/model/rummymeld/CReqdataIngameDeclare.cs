/*
 * In-game declare request. Pack writes card_code as an int under the "card_code" key, and Unpack
 * reads nothing back.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CReqdataIngameDeclare: SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_INGAME_DECLARE";

		public int card_code;

		public CReqdataIngameDeclare()
		{
		}

		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();

			sfs.PutInt ("card_code", card_code);

			return sfs;
		}

		public void Unpack(ISFSObject p_data)
		{
		 
		}
	}
}
