using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Fenrorex.Common.SelFunctionBlock.SubData
{
    /// <summary>
	/// Class of converting of data.
	/// </summary>
    public static class ConvertStringData
    {
        #region Class Method

        /// <summary>
        /// Cut the long length comment.
        /// </summary>
        /// <param name="source">Source</param>
        /// <param name="length">Long length</param>
        public static string CutStepCommentOverLength(string source, int length)
        {
            // Encode of current thread
            Encoding codingAnsi = (Encoding)
                        Encoding.GetEncoding(Thread.CurrentThread.CurrentUICulture.TextInfo.ANSICodePage).Clone();

            // Change the fallback
            codingAnsi.DecoderFallback = new DecoderReplacementFallback("");

            // Convert from Unicode to current thread's encoding
            byte[] bytes = Encoding.Convert(
                            Encoding.Unicode, codingAnsi, Encoding.Unicode.GetBytes(source));

            // The length counts bytes in the UI culture's ANSI code page, not characters, and a
            // length of 0 or less gives an empty string. Clone is needed because GetEncoding
            // returns a read-only instance whose fallback cannot be changed. With the empty
            // decoder fallback, a double-byte character split by the cut is dropped. For example,
            // length 5 with three double-byte characters (6 bytes) keeps 5 bytes and returns two
            // characters.
            List<Byte> list = new List<byte>();
            for (int index = 0; index < bytes.Length; index++)
            {
                if (index > length - 1)
                {
                   break;
                }

                list.Add(bytes[index]);
            }

            // Convert to the original ecoding from current thread's encoding
            byte[] convertBytes = Encoding.Convert(codingAnsi, Encoding.Unicode, list.ToArray());

            // The result is decoded from the ANSI bytes, so characters the code page cannot
            // represent do not come back as they were in the source.
            return Encoding.Unicode.GetString(convertBytes);
        }

        #endregion Class Method
    }
}
