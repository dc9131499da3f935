/*
 * Records where an error happened by capturing the caller's line number, member name and file
 * path, and formats them as one line of text.
 */
using System.Runtime.CompilerServices;



namespace mp.Core.Models {
	public class ErrorLocation {
		public int Error_LineNumber;
		public string Error_MemberName;
		public string Error_FileName;

		public ErrorLocation ()
		{
			Error_LineNumber = 0;
			Error_MemberName = "";
			Error_FileName = "";
;		}

		/// <summary>
		/// Call with no arguments so the compiler fills in the calling site's line, member and
		/// file.
		/// </summary>
		public void GetLocation([CallerLineNumber] int lineNumber = 0, [CallerMemberName] string memberName = "", [CallerFilePath] string fileName = "")
		{
			Error_LineNumber = lineNumber;
			Error_MemberName = memberName;
			Error_FileName = fileName;
		}

		/// <summary>
		/// This is an overload, not an override, so a bare ToString() call still runs
		/// object.ToString. Pass a label to get this format, e.g. "Warning at Load, path 42".
		/// </summary>
		public string ToString(string errorType = "Error") {
			return (string.Format("{0} at {1}, {2} {3}", errorType, Error_MemberName, Error_FileName, Error_LineNumber));
		}
	}
}
