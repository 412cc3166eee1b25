/*
 * Reads a name string and an int money amount from server data. Pack returns null rather than an
 * SFSObject.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class CShareS : SerializableSFSType, IQWebGLWrapper
	{
		public string name;
		public int money;

		public CShareS()
		{
		}

		public SFSObject Pack()
		{
			return null;
		}

		public void Unpack(ISFSObject p_data)
		{
			this.name				= p_data.GetUtfString("name");
			this.money				= p_data.GetInt("money");
		}
	}
}
