using System;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Common.Exceptions;
using SOLRATIA.dakota.Extensions;

namespace SOLRATIA.dakota.Stammdaten
{
	/// <summary>
	/// Konfigurationsdatei-Inhalt für DefaultWerte.ini
	/// </summary>
	public class DefaultWerte : KonfigurationBase.KonfigurationBase
	{
		#region Konstruktoren

		/// <summary>
		/// constructor
		/// </summary>
		public DefaultWerte(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper) : base(getSystemVerzeichnis, helper)
		{
			TestEmailAdresse = new EmailAdresse();
		}
		#endregion

		#region Eigenschaften

		/// <summary>
		/// TestEmailAdresse
		/// </summary>
		public EmailAdresse TestEmailAdresse { get; }

		/// <summary>
		/// Stays null unless ALTERNATIVEVERSANDARTPEREMAILBIS holds a non-blank value, so callers
		/// must treat null as "not configured".
		/// </summary>
		public DateTime? AlternativeVersandartPerEmailBis { get; set; }

        /// <summary>
        /// Anzahl der zu versuchenden Zertifikate, die zum Ver-/Entschlüsseln verwendet werden dürfen. 
        /// Um eine Endlosschleife zu verhindern, werden min. 2 Zertifikate versucht.
        /// Default ist int.MaxValue.
        /// </summary>
        public int MaximaleAnzahlZertifikate { get; private set; }
        #endregion

        #region public Methoden

        /// <summary>
        /// Einlesen der in der übegebenen Datei enthaltenen Konfigurationseinstellungen.
        /// </summary>
        /// <param name="datei">
        /// Vollständige Pfadangabe der einzulesenden Datei.
        /// Falls kein Pfad angegeben wurde, wird die Datei im <see cref="IGetSystemVerzeichnis.ConfigDir" /> gelesen.
        /// Wenn der Dateiname nicht angegeben ist, wird mit <see cref="GetDefaultConfigFileName "/> der Standard-Dateiname ermittelt.</param>
        /// <param name="err">Rückgabe von Fehlermeldungen</param>
        /// <returns>true wenn es funktioniert hat.</returns>
        public bool GetConfiguration(string datei, out string err)
		{
			if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Read, out string tmpDateiname, out err))
			{
				return false;
			}

			// Only set after SetConfigurationFile succeeded, so a failed lookup keeps the previous
			// file name for error reporting.
			Konfigurationsdatei = tmpDateiname;

			try
			{
				TestEmailAdresse.Adresse = ReadValueOrThrow<string>(Konfigurationsdatei, "VERSAND", "TESTEMAIL");

                // MAXCERTCNT (die Anzahl der zu versuchenden Zertifikate beim Ver-/Entschlüsseln)
                if (!string.IsNullOrWhiteSpace(ReadValueOrThrow<string>(Konfigurationsdatei, "OPTIONEN", "MAXCERTCNT")))
                {
                    // The key is read twice: first as text to detect a blank entry, then as int. A
                    // blank value therefore never reaches the int conversion.
                    MaximaleAnzahlZertifikate = ReadValueOrThrow<int>(Konfigurationsdatei, "OPTIONEN", "MAXCERTCNT");
                    // min. 2 versuchte Zertifikate sind erforderlich, um eine Endlosschleife zu verhindern
                    if (MaximaleAnzahlZertifikate < 2)
                    {
                        // Values below 2, including 0 and negatives, are raised to 2. For example,
                        // MAXCERTCNT=1 gives 2 and MAXCERTCNT=-5 gives 2.
                        MaximaleAnzahlZertifikate = 2;
                    }
                }
                else
                {
                    // A missing or blank MAXCERTCNT means no limit on the number of certificates
                    // tried.
                    MaximaleAnzahlZertifikate = int.MaxValue;
                }

				// Die Einstellung STARTAES soll nicht mehr verwendet werden.
				LoescheWert(Konfigurationsdatei, "OPTIONEN", "STARTAES", out string errorReset);

				DestFileEncoding = GetDestFileEncoding(out err);
				// GetDestFileEncoding reports failure through err instead of throwing. Rethrowing
				// here routes it to the shared catch handling below.
				if (!err.IsEmpty())
				{
					throw new Common.Exceptions.ConfigReadException("Fehler beim Bestimmen von DestFileEncoding: " + err);
				}

				
				// AlternativeVersandartPerEmailBis
				if (!string.IsNullOrWhiteSpace(ReadValueOrThrow<string>(Konfigurationsdatei, "OPTIONEN", "ALTERNATIVEVERSANDARTPEREMAILBIS")))
				{
					// Only parsed when the text is non-blank, so an empty key leaves any earlier
					// value in place rather than resetting it to null.
					AlternativeVersandartPerEmailBis = ReadValueOrThrow<DateTime?>(Konfigurationsdatei, "OPTIONEN", "ALTERNATIVEVERSANDARTPEREMAILBIS");
				}
			}
			catch (Common.Exceptions.ConfigReadException ex)
			{
				err = $"Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
				return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Read);
			}
			catch (Exception ex)
			{
				// Any other exception gets the same message and handling as a read error, so
				// GetConfiguration returns false instead of propagating.
				err = $"Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
				return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Read);
			}

			return true;
		}

		#endregion


		#region protected Methoden

		/// <summary>
		/// Gibt den defaultwert für den eintrag zurück
		/// </summary>
		/// <returns></returns>
		protected override string GetDefaultConfigFileName()
		{
			return System.IO.Path.Combine(SystemVerzeichnis, "Default.ini");
		}

		#endregion

		#region private Methoden

		/// <summary>
		/// Never throws a ConfigReadException. On failure it returns CharacterEncoding.None and
		/// sets err, and on success err is empty.
		/// </summary>
		private CharacterEncoding GetDestFileEncoding(out string err)
		{
			err = string.Empty;

			try
			{
				string destFileEncoding = ReadValueOrThrow<string>(Konfigurationsdatei, "OPTIONEN", "DEST_FILE_ENCODING");
				if (string.IsNullOrWhiteSpace(destFileEncoding))
				{
					// A blank DEST_FILE_ENCODING falls back to U8.
					destFileEncoding = CharacterEncoding.U8.ToString();
				}
				// TryParse also accepts numeric strings such as "99" that match no member.
				// IsDefined rejects those, so only named values pass.
				if (!Enum.TryParse(destFileEncoding, true, out CharacterEncoding resultEncoding) || !Enum.IsDefined(typeof(CharacterEncoding), resultEncoding))
				{
					err = "Ungültiger Wert für DEST_FILE_ENCODING: \"" + destFileEncoding + "\"";
					return CharacterEncoding.None;
				}
				return resultEncoding;
			}
			catch (Common.Exceptions.ConfigReadException ex)
			{
				err = $"Fehler beim Lesen der Konfigurationsdatei \"{Konfigurationsdatei}\"! {ex}";
				return CharacterEncoding.None;
			}
		}
		#endregion

		#region public Felder

		public CharacterEncoding DestFileEncoding;

		#endregion
	}
}
