using System.Collections;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
	/// <summary>
	/// Discard request: the discarded card_code with the turn's pickups, melds (each an int array
	/// of card codes, as CPlayerS reads them) and stolen (CStealS objects).
	/// </summary>
	public class CReqdataIngameDiscard: SerializableSFSType, IQWebGLWrapper
	{
		public static string COMMAND_NAME = "REQ_INGAME_DISCARD";

		public int card_code;
		public ArrayList pickups;
		public ArrayList melds;
		public ArrayList stolen;
	
		public CReqdataIngameDiscard()
		{
		}

		public SFSObject Pack()
		{
			SFSObject sfs = new SFSObject ();
			sfs.PutInt ("card_code", card_code);
			sfs.PutIntArray ("pickups", ToIntArray (pickups));
			SFSArray meldsArray = new SFSArray ();
			if (melds != null)
				foreach (ICollection meld in melds)
					meldsArray.AddIntArray (ToIntArray (meld));
			sfs.PutSFSArray ("melds", meldsArray);
			SFSArray stolenArray = new SFSArray ();
			if (stolen != null)
				foreach (CStealS steal in stolen)
					stolenArray.AddSFSObject (steal.Pack ());
			sfs.PutSFSArray ("stolen", stolenArray);
			return sfs;
		}

		static int[] ToIntArray (ICollection codes)
		{
			int[] result = new int[codes == null ? 0 : codes.Count];
			if (codes != null)
				codes.CopyTo (result, 0);
			return result;
		}

		public void Unpack(ISFSObject p_data)
		{

		}
	}
}
