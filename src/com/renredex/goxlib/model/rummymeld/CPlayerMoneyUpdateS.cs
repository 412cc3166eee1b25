/*
 * Carries a new money total for the player at screen_index. Unpack reads screen_index as an int
 * and money as a long, and Pack returns a new SFSObject with no keys.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CPlayerMoneyUpdateS: SerializableSFSType, IQWebGLWrapper
	{
		public int screen_index = 0;
		public long money = 0;
        
        
		public CPlayerMoneyUpdateS()
        {
            
        }

		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();

			return sfs;
		}

		public void Unpack(ISFSObject p_data)
		{
			screen_index = p_data.GetInt("screen_index");
			money = p_data.GetLong("money");
		}
        
        
    }
}
