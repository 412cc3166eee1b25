/*
 * Holds a bonus amount and a total, both declared as long. Unpack fills them from the keys
 * "money_bonus" and "money_total", and Pack returns a new empty SFSObject.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.messages.rummymeld
{
	public class CMessageMoneyBonus : SerializableSFSType, IQWebGLWrapper
	{
		public const string COMMAND_NAME = "MSG_MONEY_BONUS";

		public long money_bonus;
		public long money_total;

		public CMessageMoneyBonus()
		{
		}
		
		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();

			return l_return;
		}

		/// <summary>
		/// Both fields are overwritten on every call.
		/// </summary>
		public void Unpack(ISFSObject p_data)
		{
			this.money_bonus	= p_data.GetInt("money_bonus");
			this.money_total	= p_data.GetInt("money_total");
		}
	}
}
