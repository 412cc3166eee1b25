/*
 * Reads three values from server data: an int screen index, a long money amount and an is_active
 * flag. Pack returns a new empty SFSObject.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.messages.rummymeld
{
	public class CMessageSwitchSpect : SerializableSFSType, IQWebGLWrapper
	{
		public const string COMMAND_NAME = "MSG_SWITCH_SPECT";

		public int screen_index;
		public long money;
		public bool is_active;

		public CMessageSwitchSpect()
		{
		}
		
		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();

			return l_return;
		}

		/// <summary>
		/// All three fields are overwritten on each call. "money" must be stored as a long, because
		/// it is read with GetLong.
		/// </summary>
		public void Unpack(ISFSObject p_data)
		{
			this.screen_index		= p_data.GetInt("screen_index");
			this.money				= p_data.GetLong("money");
			this.is_active			= p_data.GetBool("is_active");
		}
	}
}
