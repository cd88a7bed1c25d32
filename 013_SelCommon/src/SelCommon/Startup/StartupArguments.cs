/*
 * Copies the command-line arguments into the static StartupData before the rest of the program
 * reads it. Apply fails only when the controller number is not in the supported list, and by then
 * the pipe name may already be stored. A missing or unsupported argument leaves its default in
 * place, except the safety circuit flag, which is always overwritten.
 */
using System.Linq;
using SelCommon.Models;

namespace SelCommon.Startup
{
    /// <summary>
    /// 起動時のコマンドライン引数を StartupData に設定する
    /// AssistSELProgram.exe [パイプ名] [マスターコントローラ番号(HEX)] [言語(ja/en/zh/de)] [安全回路適用(1:あり)]
    /// </summary>
    public static class StartupArguments
    {
        private static readonly string[] SupportLanguages = { "ja", "en", "zh", "de" };

        /// <summary>
        /// 引数を StartupData に設定する（省略した引数は既定値のまま、コントローラは最初の対応機種）
        /// </summary>
        /// <param name="args">コマンドライン引数</param>
        /// <returns>false: 対応していないコントローラ番号</returns>
        public static bool Apply(string[] args)
        {
            if (args.Length > 0 && !string.IsNullOrWhiteSpace(args[0]))
            {
                StartupData.PipeName = args[0];
            }

            // The argument is upper-cased before the case-sensitive Contains, so "0a" is looked up
            // as "0A". With fewer than two arguments, the first supported entry is used.
            string controller = args.Length > 1 ? args[1].ToUpperInvariant() : StartupData.SupportControllerHexStrings[0];
            if (!StartupData.SupportControllerHexStrings.Contains(controller))
            {
                return false;
            }
            StartupData.MasterControllerNum = controller;

            if (args.Length > 2 && SupportLanguages.Contains(args[2]))
            {
                StartupData.LanguageType = args[2];
            }
            // Only the exact text "1" turns the safety circuit on; a missing or any other fourth
            // argument sets it off.
            StartupData.IsSafetyCircuit = args.Length > 3 && args[3] == "1";

            return true;
        }
    }
}
