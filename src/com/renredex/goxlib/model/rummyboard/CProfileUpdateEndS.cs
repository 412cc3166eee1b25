/*
 * Profile values for one seat: money, credit, record_credit and points as longs, and wins,
 * exp_level and screen_index as ints. Unpack reads all seven keys, screen_index last, and Pack
 * returns an empty SFSObject.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CProfileUpdateEndS : SerializableSFSType, IQWebGLWrapper
	{
		public int screen_index;
		public long money;
		public long credit;
		public long record_credit;
		public int wins;
		public int exp_level;
		public long points;

		public CProfileUpdateEndS()
		{
		}

		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();

			return l_return;
		}

		/// <summary>
		/// Every key is read unconditionally with a getter of the field's own width.
		/// </summary>
		public void Unpack(ISFSObject p_data)
		{
			this.money		= p_data.GetLong("money");

			this.credit			= p_data.GetLong("credit");
			this.record_credit	= p_data.GetLong("record_credit");

			this.wins		= p_data.GetInt("wins");

			this.exp_level	= p_data.GetInt("exp_level");
			this.points		= p_data.GetLong("points");

			this.screen_index		= p_data.GetInt("screen_index");
		}
	}
}
