/*
 * One leaderboard entry unpacked from a server SFSObject: spot as an int, rating as a long, and
 * uid, name, avatar and country as UTF strings. uid is a string here, while CUserProfilePublicS
 * reads its uid as an int.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	public class CLeaderS: SerializableSFSType, IQWebGLWrapper
	{
		public int spot = 0;
		public string  uid;
		public long rating = 0;
		public string  name;
		public string  avatar;
		public string  country;

        
		public CLeaderS()
        {
            
        }

		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();

			return sfs;
		}

		public void Unpack(ISFSObject p_data)
		{
			this.spot = p_data.GetInt("spot");
			this.uid = p_data.GetUtfString("uid");
			this.rating = p_data.GetLong("rating");
			this.name = p_data.GetUtfString("name");
			this.avatar = p_data.GetUtfString("avatar");
			this.country = p_data.GetUtfString("country");
		}
        
        
    }
}
