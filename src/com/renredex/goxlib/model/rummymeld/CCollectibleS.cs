/*
 * Client-side record of a collectible. Unpack fills it from a server SFSObject by the keys id,
 * icon_small and icon_big, and Pack returns a new SFSObject with no keys set.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CCollectibleS: SerializableSFSType, IQWebGLWrapper
	{
		public int id = 0;
		public string icon_small;
		public string icon_big;
        
		public CCollectibleS()
        {
            
        }

		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();

			return sfs;
		}

		public void Unpack(ISFSObject p_data)
		{
			this.id = p_data.GetInt("id");
			this.icon_small = p_data.GetUtfString("icon_small");
			this.icon_big = p_data.GetUtfString("icon_big");
		}
        
        
    }
}
