/*
 * Request with one text field. Pack returns a new empty SFSObject and Unpack reads nothing,
 * leaving text as the caller set it.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataChat : SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_CHAT";

		public string text;

		public CReqdataChat()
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
