/*
 * Plain data for a gox offer: gox and bonus amounts, a flag and a USD price, plus store IDs and
 * prices for iOS and Android. It defines no Pack or Unpack.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace com.renredex.goxlib.model.rummymeld
{
    public class COfferGoxS : SerializableSFSType
    {
        public int offer_id = 0;
        public long gox = 0;
        public long bonus = 0;
        public int extra_flag = 0;
        public string price_usd;
        // IOS
        public string id_ios;
        public string price_ios_usd;
        //  ANDROID
        public string id_android;
        public string price_android_usd;
    }
}
