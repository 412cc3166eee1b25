/*
 * Request holding a long token. Pack returns a new empty SFSObject and Unpack does nothing. Its
 * COMMAND_NAME is const, while every other request type here uses a mutable static string.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataIngameTrumpDeclare : SerializableSFSType, IQWebGLWrapper
	{
		public const string COMMAND_NAME = "REQ_INGAME_TRUMP_DECLARE";

		public long token;

		public CReqdataIngameTrumpDeclare()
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
