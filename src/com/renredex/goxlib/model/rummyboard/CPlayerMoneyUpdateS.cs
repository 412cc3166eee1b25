/*
 * Reads a money update for one seat: screen_index as an int and money as a long, from keys with
 * the same names. Pack returns an empty SFSObject.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CPlayerMoneyUpdateS : SerializableSFSType, IQWebGLWrapper
	{
		public int screen_index;
		public long money;

		public CPlayerMoneyUpdateS()
		{
		}

		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();

			return l_return;
		}

		/// <summary>
		/// "money" must be stored as a long, since it is read with GetLong.
		/// </summary>
		public void Unpack(ISFSObject p_data)
		{
			this.screen_index		= p_data.GetInt("screen_index");
			this.money				= p_data.GetLong("money");
		}
	}
}
