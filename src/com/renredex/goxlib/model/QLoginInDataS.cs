/*
 * Outgoing login data. Pack writes the access and scheme strings into a new SFSObject under keys
 * with the same names. Unpack reads nothing, so decoding leaves both fields unchanged.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model
{
	public class QLoginInDataS : SerializableSFSType, IQWebGLWrapper
	{
		public string access;
		public string scheme;

		public QLoginInDataS()
		{
			return;
		}
		
		/// <summary>
		/// Null strings are passed straight to PutUtfString.
		/// </summary>
		public SFSObject Pack()
		{
			SFSObject l_sfsobj	= new SFSObject();
			l_sfsobj.PutUtfString("access",this.access);
			l_sfsobj.PutUtfString("scheme",this.scheme);
			return l_sfsobj;
		}

		public void Unpack(ISFSObject p_data)
		{
			return;
		}
	}
}
