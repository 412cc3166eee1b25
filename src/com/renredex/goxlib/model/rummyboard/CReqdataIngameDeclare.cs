/*
 * Request carrying one card code. Pack writes card_code under the "card_code" key into a new
 * SFSObject, and Unpack reads nothing.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataIngameDeclare : SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_INGAME_DECLARE";

		public int card_code;

		public CReqdataIngameDeclare()
		{
		}

		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();
			l_return.PutInt("card_code",this.card_code);
			return l_return;
		}

		public void Unpack(ISFSObject p_data)
		{

		}
	}
}
