/*
 * Probes for a lock by opening the file read-write with no sharing and closing it at once.
 */
using System.IO;

namespace ProgramArea.Models
{
    /// <summary>
    /// ファイル操作の補助
    /// </summary>
    internal static class FileUtility
    {
        /// <summary>
        /// 他のプロセスが開いている（排他で開けない）ファイルか
        /// </summary>
        public static bool IsFileLocked(string path)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                // Any IOException counts as locked, including a missing file, since
                // FileNotFoundException is one; access errors are not caught.
                return true;
            }
        }
    }
}
