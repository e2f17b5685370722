/*
 * Plain mutable settings holder with auto-properties only; nothing here validates values or ties
 * each flag to its settings object.
 */
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Smtp;
namespace SOLRATIA.dakota.DakotaGui
{
	public class VersandDaten
	{
		public bool ErsatzverfahrenSmtp
		{
			get;
			set;
		}

		/// <summary>
		/// Defaults to null and is not set when the flag above becomes true.
		/// </summary>
		public DakotaSmtp ErsatzverfahrenSmtpEinstellungen
		{
			get;
			set;
		}

		public bool SendeImFehlerfallPerMail
		{
			get;
			set;
		}

		public Zertifikat Zertifikat
		{
			get;
			set;
		}
	}
}
