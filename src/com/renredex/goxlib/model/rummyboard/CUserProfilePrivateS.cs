/*
 * Private account data read from server data: gox as an int, a banned flag, an email string, and
 * current and needed experience as longs. Pack returns an empty SFSObject.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CUserProfilePrivateS : SerializableSFSType, IQWebGLWrapper
	{
		public int gox;
		public bool banned;
		public string email;
		public long exp_current;
		public long exp_needed;

		public CUserProfilePrivateS()
		{
		}
		
		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();
			
			return l_return;
		}

		/// <summary>
		/// There is no null guard, so CMessageSessionStart must supply a "profile_private" object
		/// or this throws NullReferenceException.
		/// </summary>
		public void Unpack(ISFSObject p_data)
		{
			this.gox			= p_data.GetInt("gox");
			this.banned			= p_data.GetBool("banned");
			this.email			= p_data.GetUtfString("email");

			this.exp_current	= p_data.GetLong("exp_current");
			this.exp_needed		= p_data.GetLong("exp_needed");
		}
	}
}
