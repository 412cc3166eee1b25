using System.Collections;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	/// <summary>
	/// Pack sends nothing, so card_code, pickups, melds and stolen are never transmitted by this
	/// method.
	/// </summary>
	public class CReqdataIngameDiscard: SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_INGAME_DISCARD";

		public int card_code;
		public ArrayList pickups;
		public ArrayList melds;
		public ArrayList stolen;
	
		public CReqdataIngameDiscard()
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
