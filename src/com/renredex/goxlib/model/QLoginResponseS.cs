/*
 * Login reply holding a success flag and an int user id. Pack and Unpack use the same two keys, so
 * a packed object unpacks back to the same values.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model
{
	public class QLoginResponseS : SerializableSFSType, IQWebGLWrapper
	{
		public bool success;
		public int uid;

		public QLoginResponseS()
		{
			return;
		}
		
		public SFSObject Pack()
		{
			SFSObject l_sfsobj	= new SFSObject();
			l_sfsobj.PutBool("success",this.success);
			l_sfsobj.PutInt("uid",this.uid);
			return l_sfsobj;
		}

		public void Unpack(ISFSObject p_data)
		{
			// The cast needs the concrete SFSObject type; any other ISFSObject implementation
			// throws InvalidCastException at this line.
			this.success		= ((SFSObject)p_data).GetBool("success");
			this.uid			= ((SFSObject)p_data).GetInt("uid");
		}
	}
}
