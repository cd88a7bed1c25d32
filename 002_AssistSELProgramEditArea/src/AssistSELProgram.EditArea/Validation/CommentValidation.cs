/*
 * Checks that a comment fits the stored size limit. It counts the bytes the text takes in Windows
 * code page 932 (Shift_JIS), not its characters. Text over StaticConstants.CommentMaxBytes fails
 * with a localized message looked up by resource key; anything else passes.
 */
using System.Text;
using System.Windows.Controls;
using System.Globalization;
using Common.Globalization;
using EditArea.Constants;

namespace EditArea.Validation
{
	class CommentValidation : ValidationRule
	{
		private static readonly string CommentErrorContentKey = "CommentErrorContent"; 
		//								"コメントが最大長を超過しています."

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
            // Double-byte characters count as two bytes here, so the allowed number of characters
            // depends on the script used.
            if (Encoding.GetEncoding(932).GetByteCount(value as string) > StaticConstants.CommentMaxBytes)
			{
				string ErrorContent = ResourceService.GetString(CommentErrorContentKey); 
				return new ValidationResult(false, ErrorContent);
			}
			return new ValidationResult(true, null);
		}
	}
}
