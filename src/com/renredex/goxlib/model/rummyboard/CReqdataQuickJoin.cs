/*
 * Request carrying a family number. Pack writes it under the "family" key into a new SFSObject,
 * and Unpack reads nothing.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CReqdataQuickJoin : SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_QUICK_JOIN";

		public int family;

		public CReqdataQuickJoin()
		{
		}

		public SFSObject Pack()
		{
			SFSObject l_return	= new SFSObject();
			l_return.PutInt("family",this.family);
			return l_return;
		}

		public void Unpack(ISFSObject p_data)
		{
			
		}
	}
}
