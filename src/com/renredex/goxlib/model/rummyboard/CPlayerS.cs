/*
 * One seated player read from server data: two flags, the seat index, points, money, a nested
 * public profile and a list of melds. Unpack always allocates a new CUserProfilePublicS, which
 * tolerates a missing "public_profile". It then rebuilds melds from an SFSArray whose entries are
 * int arrays. Pack returns an empty SFSObject.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CPlayerS : SerializableSFSType, IQWebGLWrapper
	{
		public bool is_me;
		public int screen_index;
		public bool is_active;
		public long money;
		public ArrayList melds;
		public CUserProfilePublicS public_profile;
		public int points;

		public CPlayerS()
		{
		}

		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();

			return l_return;
		}

		public void Unpack(ISFSObject p_data)
		{
			this.is_me			= p_data.GetBool("is_me");
			this.is_active		= p_data.GetBool("is_active");

			this.screen_index	= p_data.GetInt("screen_index");
			this.points			= p_data.GetInt("points");
		
			this.money		= p_data.GetLong("money");

			this.public_profile	= new CUserProfilePublicS();
			this.public_profile.Unpack(p_data.GetSFSObject("public_profile"));

			this.melds			= new ArrayList();
			// The cast exposes Size and GetIntArray(i) on the concrete SFSArray. If "melds" is
			// missing, l_melds is null and l_melds.Size() throws.
			SFSArray l_melds	= (SFSArray)p_data.GetSFSArray("melds");
			for(int i=0; i<l_melds.Size(); i++)
			{
				// Each meld becomes its own ArrayList, so melds is a list of lists. For example,
				// rows [1,2,3] and [7,8,9] give two entries of three ints each.
				this.melds.Add(Util.GetArrayListFromArray(l_melds.GetIntArray(i)));
			}
		}
	}
}
