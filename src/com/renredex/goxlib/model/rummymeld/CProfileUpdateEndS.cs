/*
 * Profile values reported for the player at screen_index, unpacked from a server SFSObject. money,
 * credit, record_credit and points are read as longs, and wins and exp_level as ints. Pack returns
 * an empty SFSObject. CProfileUpdateStartS carries a smaller set that includes games.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CProfileUpdateEndS: SerializableSFSType, IQWebGLWrapper
	{
		public int screen_index = 0;
		public long money = 0;
		public long credit = 0;
		public long record_credit = 0;
		public int wins = 0;
		public int exp_level = 0;
		public long points = 0;
		
		public CProfileUpdateEndS ()
		{
		}
		
		public SFSObject Pack ()
		{
			SFSObject sfs = new SFSObject ();
			return sfs;
		}
		
		public void Unpack (ISFSObject p_data)
		{
			money = p_data.GetLong ("money");
			credit = p_data.GetLong ("credit");
			record_credit = p_data.GetLong ("record_credit");
			wins = p_data.GetInt ("wins");
			exp_level = p_data.GetInt ("exp_level");
			points = p_data.GetLong ("points");
			screen_index = p_data.GetInt ("screen_index");
		}
	}
}
