/*
 * Data holder for a chip offer: an id, chip and bonus amounts, a flag, and price and id strings
 * for each platform. It declares no Pack or Unpack and does not list IQWebGLWrapper, so nothing in
 * it reads or writes an SFSObject.
 */
using UnityEngine;

using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities.Data;

namespace com.renredex.goxlib.model.rummyboard
{
	public class COfferChipsS: SerializableSFSType
	{
		public int offer_id;
		public long chips;
		public long bonus;
		public int extra_flag;

		public string  price_usd;
		public string  id_ios;
		public string  price_ios_usd;
		public string  id_android;
		public string  price_android_usd;

		public COfferChipsS () : base()
		{
		}
	}
}
