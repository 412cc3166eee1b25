/*
 * Field-less request. Pack returns null instead of an SFSObject and Unpack does nothing, so
 * COMMAND_NAME alone identifies it.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataPing : SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_PING";

		public CReqdataPing()
		{
		}

		public SFSObject Pack()
		{
			return null;
		}

		public void Unpack(ISFSObject p_data)
		{
			
		}
	}
}
