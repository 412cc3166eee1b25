/*
 * Profile values for one seat: screen_index and games as ints, and money and credit as longs, each
 * read from the key with the same name. Pack returns an empty SFSObject.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CProfileUpdateStartS : SerializableSFSType, IQWebGLWrapper
	{
		public int screen_index;
		public long money;
		public long credit;
		public int games;

		public CProfileUpdateStartS()
		{
		}

		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();

			return l_return;
		}

		/// <summary>
		/// It shares screen_index, money and credit with CProfileUpdateEndS.
		/// </summary>
		public void Unpack(ISFSObject p_data)
		{
			this.screen_index	= p_data.GetInt("screen_index");
			this.money			= p_data.GetLong("money");
			this.credit			= p_data.GetLong("credit");
			this.games			= p_data.GetInt("games");
		}
	}
}
