/*
 * Reads lobby display settings from a server SFSObject. Unpack copies the int "server_index" and
 * the bool "unlock". Pack returns a new empty SFSObject. Neither method touches rooms_ids or
 * rooms_status.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

using com.renredex.goxlib.model.rummymeld;

namespace com.renredex.goxlib.messages.rummymeld
{
	public class CMessageLobbyDisplayWeb : SerializableSFSType, IQWebGLWrapper
	{
		/// <summary>
		/// COMMAND_NAME is a const, so code that references it compiles the string in; changing it
		/// means rebuilding that code.
		/// </summary>
		public const string COMMAND_NAME = "MSG_LOBBY_DISPLAY_WEB";

		public int server_index;
		public bool unlock;
		public ArrayList rooms_ids;
		public ArrayList rooms_status;

		public CMessageLobbyDisplayWeb()
		{
		}
		
		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();
			
			return l_return;
		}

		public void Unpack(ISFSObject p_data)
		{
			this.server_index	= p_data.GetInt("server_index");
			this.unlock			= p_data.GetBool("unlock");
		}
	}
}
