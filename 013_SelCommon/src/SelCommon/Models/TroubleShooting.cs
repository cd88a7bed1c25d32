/*
 * Looks up user error text from a native library through P/Invoke. GetErrRspErrorName passes the
 * error number and language code, receives the group name in a StringBuilder and the error name in
 * a 128-byte unmanaged buffer. It then decodes the name bytes up to the first zero with the
 * language's code page. GetUserErrInformation joins the two parts into one display line.
 */
using Common;
using log4net;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SelCommon.Models
{
    /// <summary>
    /// Error表示DLLとの呼び出しクラス
    /// </summary>
    public class TroubleShooting
    {
        static ILog _log = Logger.GetLogger();

        private const string DLL_NAME = @"TroubleShootingData.dll";


        /// <summary>
        /// エラー情報の取得結果の文字列を取得する。存在しない場合でも文字列を返す。
        /// </summary>
        /// <param name="errorNo"></param>
        /// <returns></returns>
        public static string GetUserErrInformation(int errorNo)
        {
            string errGrp;
            string errName;
            // Lookup failures are logged, not thrown, so on failure the result is "ERROR- " with
            // both parts empty.
            GetErrRspErrorName(errorNo, out errGrp, out errName);
            return string.Format( "ERROR-{0} {1}", errGrp, errName );
        }


        /// <summary>
        /// エラー情報を取得する。
        /// </summary>
        /// <param name="errorNo"></param>
        /// <returns></returns>
        public static void GetErrRspErrorName(int errorNo, out string errGrp, out string errName)
        {
            // The outputs start empty so callers always receive strings, even when the native call
            // throws.
            errGrp = string.Empty;
            errName = string.Empty;

            var GetErrGrp = new System.Text.StringBuilder(StartupData.LanguageType);//エラーコード多言語対応による言語コード
            // The code page comes from GetUserErrorCodePage: 932 for "ja", 936 for "zh", otherwise
            // 1252. It decodes the name bytes below.
            int codepage = StartupData.GetUserErrorCodePage();
            int BUFFER_SIZE = 128;
            var GetErrGrpString = new System.Text.StringBuilder(10);
            // The name is received in raw unmanaged memory so its bytes can be decoded here with
            // the chosen code page. The finally block frees it on every path.
            IntPtr GetErrName = Marshal.AllocCoTaskMem(BUFFER_SIZE);

            // DLLを呼び出し。
            try
            {
                // 呼び出し
                ProvideUserErrInfo((ushort)errorNo, GetErrGrp, GetErrGrpString, GetErrName);

                errGrp = GetErrGrpString.ToString();

                byte[] errGrpNameByte = new Byte[BUFFER_SIZE];
                Marshal.Copy(GetErrName, errGrpNameByte, 0, BUFFER_SIZE);
                // If no zero byte appears, all 128 bytes are decoded.
                int errGrpLength = BUFFER_SIZE;
                for (int i = 0; i < errGrpNameByte.Length; i++)
                {
                    if (errGrpNameByte[i] == 0x00)
                    {
                        errGrpLength = i;
                        break;
                    }
                }
                errName = Encoding.GetEncoding(codepage).GetString(errGrpNameByte, 0, errGrpLength);
            }// DLL内でエラーした場合
            catch (Exception e)
            {
                // This also catches a missing DLL or entry point, which surfaces as an exception
                // when ProvideUserErrInfo is first called.
                _log.Error(String.Format("GetErrRspErrorName() exception... {0}", e.Message));
            }
            finally
            {
                // アンマネージ領域のメモリを開放
                Marshal.FreeCoTaskMem(GetErrName);
            }
        }





        /// <summary>
        /// @brief ユーザーエラー情報取得
        /// </summary>
        /// <param name="noUserErr">ユーザーエラー番号</param>
        /// <param name="codeLang"> 言語設定(ja,zh,en)</param>
        /// <param name="errGrpErr">ユーザーエラーグループ名</param>
        /// <param name="errBrief">ユーザーエラー名</param>
        /// <returns>無し</returns>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void ProvideUserErrInfo(   ushort noUserErr,
                                                        [In] System.Text.StringBuilder codeLang,
                                                        [Out]
                                                        [MarshalAs(UnmanagedType.LPStr)]
                                                        System.Text.StringBuilder errGrpErr,
                                                        [Out] IntPtr errBrief);
    }
}
