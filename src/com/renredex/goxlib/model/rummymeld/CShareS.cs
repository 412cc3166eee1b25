/*
 * A name and money pair unpacked from a server SFSObject. money is read as an int here, while the
 * other money fields are longs. Pack returns an empty object.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	
	public class CShareS : SerializableSFSType, IQWebGLWrapper
	{
		public string name;
		public int money = 0;
		
		public CShareS()
		{
			
		}
		
		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();
			
			return sfs;
		}
		
		public void Unpack(ISFSObject p_data)
		{
			name = p_data.GetUtfString("name");
			money = p_data.GetInt("money");
		}
		
		
	}
}
