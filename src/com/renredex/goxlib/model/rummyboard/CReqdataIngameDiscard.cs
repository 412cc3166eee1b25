/*
 * Request holding a card code and three lists named pickups, melds and stolen. Pack returns a new
 * empty SFSObject and Unpack does nothing.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataIngameDiscard : SerializableSFSType, IQWebGLWrapper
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
			SFSObject l_return	= new SFSObject();
			return l_return;
		}

		public void Unpack(ISFSObject p_data)
		{

		}
	}
}
