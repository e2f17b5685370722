/*
 * Holds one error entry as filled from an error-code line, and Copy gives callers an entry they
 * can change without touching the entries ErrorRepository keeps.
 */
namespace Solratia.Common.Fehlercodes
{
	public class Error
	{
		public Error Copy()
		{
			return new Error
			{
				ErrorCode = ErrorCode,
				ErrorHelp = ErrorHelp,
				ErrorText = ErrorText,
				ErrorType = ErrorType,
				MailCategory = MailCategory,
				Modul = Modul,
				Part = Part
			};
		}

		public string Part { get; set; }
		public string Modul { get; set; }
		public string ErrorText { get; set; }
		public string ErrorHelp { get; set; }
		public ErrorCode ErrorCode { get; set; }
		public eErrorType ErrorType { get; set; }
		public EmailCategory MailCategory { get; set; }
	}
}
