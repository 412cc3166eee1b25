/*
 * Profile values for the player at screen_index, unpacked from a server SFSObject: money and
 * credit as longs and games as an int. Pack returns a new SFSObject with no keys.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CProfileUpdateStartS: SerializableSFSType, IQWebGLWrapper
	{
		public int screen_index = 0;
		public long money = 0;
		public long credit = 0;
		public int games = 0;
		
		
		public CProfileUpdateStartS ()
		{
		}
		
		public SFSObject Pack ()
		{
			SFSObject sfs = new SFSObject ();
			return sfs;
		}
		
		public void Unpack (ISFSObject p_data)
		{
			screen_index = p_data.GetInt ("screen_index");
			money = p_data.GetLong ("money");
			credit = p_data.GetLong ("credit");
			games = p_data.GetInt ("games");
		}
	}
}
