/*
 * Reads one room's counters from server data. Unpack reads four int keys into id, players, family
 * and family_total, and Pack returns a new empty SFSObject.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.messages.rummymeld
{
	public class CMessageLobbyUpdateRoom : SerializableSFSType, IQWebGLWrapper
	{
		public const string COMMAND_NAME = "MSG_LBY_UPD_ROOM";

		public int id;
		public int players;
		public int family;
		public int family_total;

		public CMessageLobbyUpdateRoom()
		{
		}

		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();

			return l_return;
		}

		/// <summary>
		/// Every key is read with GetInt, so the payload must hold all four as int values. Each
		/// call overwrites all four fields.
		/// </summary>
		public void Unpack(ISFSObject p_data)
		{
			this.id				= p_data.GetInt("id");
			this.players		= p_data.GetInt("players");
			this.family			= p_data.GetInt("family");
			this.family_total	= p_data.GetInt("family_total");
		}
	}
}
