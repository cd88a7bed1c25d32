/*
 * Turns a program file name into a numeric ID by removing every occurrence of the header constant
 * and parsing the rest. Header plus "12" gives 12, and unparsable text gives false and 0.
 */
using SelCommon.Constants;
using System;

namespace SelCommon
{
    public static class ProgFileNameUtil
    {
        //プログラムファイル名からヘッダを除いて数値IDに変換するメソッド
        public static bool ProgFileNameToIntID(String filename, out int result)
        {
            bool retVal = Int32.TryParse(filename.Replace(StaticConstants.ProgNumberHeader, ""), out int resultNum);
            result = resultNum;
            return retVal;
        }

    }
}
