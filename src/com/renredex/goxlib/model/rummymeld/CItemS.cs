/*
 * Client-side record of an item, filled by Unpack from a server SFSObject. The id, permanent, gox,
 * cash and category keys are read as ints, and the two icon names as UTF strings. Pack returns a
 * new SFSObject with no keys.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CItemS: SerializableSFSType, IQWebGLWrapper
	{
		public int id = 0;
		public string icon_small;
		public string icon_big;
		public int permanent = 0;
		public int gox = 0;
		public int cash = 0;
		public int category = 0;
        
		public CItemS()
        {
            
        }

		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();

			return sfs;
		}

		public void Unpack(ISFSObject p_data)
		{
			id = p_data.GetInt("id");
			permanent = p_data.GetInt ("permanent");
			gox =p_data.GetInt ("gox");
			cash = p_data.GetInt ("cash");
			category =p_data.GetInt ("category");
			icon_small = p_data.GetUtfString("icon_small");
			icon_big = p_data.GetUtfString("icon_big");
		}
        
        
    }
}
