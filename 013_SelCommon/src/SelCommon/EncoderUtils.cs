/*
 * Picks a legacy text encoding from the startup language code. The code is upper-cased first, so
 * "ja" and "JA" both select code page 932 and "zh" or "ZH" selects 936.
 */
using System.Text;
using log4net;
using SelCommon.Models;

namespace SelCommon
{
    public static class EncoderUtils
    {
        #region Public Methods
        public static Encoding GetEncoding()
        {
            Encoding retEncode = null;
            switch (StartupData.LanguageType.ToUpper())
            {
                case "DE":
                    retEncode = Encoding.GetEncoding(1252);
                    break;
                case "EN":
                    retEncode = Encoding.GetEncoding(1252);
                    break;
                case "JA":
                    retEncode = Encoding.GetEncoding(932);
                    break;
                case "ZH":
                    retEncode = Encoding.GetEncoding(936);
                    break;
                // "DE", "EN" and any unlisted language all resolve to 1252, so a new language code
                // still gets an encoding instead of failing.
                default:
                    retEncode = Encoding.GetEncoding(1252);
                    break;
            }

            return retEncode;
        }
        #endregion
    }
}
