/*
 * Reads a single int "servers" from server data into the servers field. Pack returns a new empty
 * SFSObject.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.messages.rummymeld
{
	public class CMessageServerData : SerializableSFSType, IQWebGLWrapper
	{
		public const string COMMAND_NAME = "MSG_SERVER_DATA";

		public int servers;

		public CMessageServerData()
		{
		}
		
		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();
			
			return l_return;
		}

		public void Unpack(ISFSObject p_data)
		{
			// The field is replaced on each call.
			this.servers		= p_data.GetInt("servers");
		}
	}
}
