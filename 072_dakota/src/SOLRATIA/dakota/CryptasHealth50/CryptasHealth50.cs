using de.fideaAS.health.modular;
using SOLRATIA.dakota.Common;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SOLRATIA.dakota.CryptasHealth50
{
	/// <summary>
	/// Implementierung der Verschlüsselung/Entschlüsselung mit fideAS health modular
	/// </summary>
	public class CryptasHealth50 : ICryptService, IDisposable
	{
		/// <summary>
		/// Die Beschreibung der Schnittstelle
		/// </summary>
		private const string SchnittstellenName = "fideAS health modular Version 5.3.0.0";

		private string certificatePath;
		private HealthAdministrator healthAdministrator;
		private HealthModularConnector healthConnector;
		private HealthDataProcessor healthDataProcessor;

		/// <summary>
		/// Die minimale Länge einer Id
		/// </summary>
		private const int MIN_ID_LENGTH = 8;

		private readonly CryptHelper CryptHelper;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public CryptasHealth50(CryptHelper cryptHelper)
		{
			// The helper is required because backups, file moves and certificate checks all go
			// through it.
			this.CryptHelper = cryptHelper ?? throw new ArgumentNullException("cryptHelper");
		}

		/// <summary>
		/// Die Methoden der elektronischen Signatur
		/// </summary>
		public string ElektronischeUnterschrift
		{
			get
			{
				return "03";
			}
		}

		/// <summary>
		/// Die Verschlüsselungsart
		/// </summary>
		public string Verschluesselungsart
		{
			get
			{
				return "03";
			}
		}

		/// <summary>
		/// Das Verschlüsselungsverfahren
		/// </summary>
		public EncryptionType VerschluesselungsVerfahren
		{
			get
			{
				return EncryptionType.PKCS7;
			}
		}

		/// <summary>
		/// Das Verschlüsselungsverfahren für xTra
		/// </summary>
		public string VerschluesselungsVerfahrenFuereXtra
		{
			get
			{
				return "PKCS7";
			}
		}

		/// <summary>
		/// Der Status eines Zertifikats beim Import des privaten Schlüssels
		/// </summary>
		private CertificateStatus CertificateStatusBeimImportDesPrivatenSchluessels
		{
			get;
			set;
		}

		/// <summary>
		/// Der Status des privaten Schlüssels
		/// </summary>
		private EnumHealthConnectorErrors PrivateKeyStatus
		{
			get;
			set;
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~CryptasHealth50()
		{
			// The finalizer passes false, so the module objects are never disposed from the
			// finalizer thread. They are only released through Dispose or the explicit
			// DisposeHealthModular calls.
			Dispose(false);
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Datei in den Puffer einlesen
		/// </summary>
		/// <param name="fileStream">Die Datei</param>
		/// <param name="buffer">[out] Der Puffer enthält den Inhalt der Datei</param>
		/// <param name="err">[in] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>True = kein Fehler aufgetreten, false = fehler aufgetreten</returns>
		internal bool FileToBuffer(Stream fileStream, out byte[] buffer, out string err)
		{
			err = string.Empty;

			// At most short.MaxValue (32767) bytes are read, in a single Read call. Example: a
			// 5,000-byte file gives a 5,000-byte buffer, while a 100,000-byte file gives only its
			// first 32,767 bytes.
			int l_intbytesToRead = (int)(Math.Min((long)short.MaxValue, fileStream.Length));
			buffer = new byte[l_intbytesToRead];
			int _l_intbytesread = fileStream.Read(buffer, 0, l_intbytesToRead);

			// Read may return fewer bytes than requested, so the buffer is trimmed to the count
			// actually read. Callers never see trailing zero bytes.
			if (_l_intbytesread < l_intbytesToRead)
			{
				try
				{
					Array.Resize<byte>(ref buffer, _l_intbytesread);
				}
				catch (Exception _ex)
				{
					err = string.Format("Die Puffergröße kann nicht angepasst werden kann! {0}", _ex);
					// On failure this closes the stream the caller passed in. Callers open it in a
					// using block, which disposes it once more.
					fileStream.Close();
					fileStream.Dispose();
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="disposing">True = aufräumen,false sonst</param>
		protected virtual void Dispose(bool disposing)
		{
			// Only the disposing path releases the module objects, as the standard dispose pattern
			// requires.
			if (disposing)
			{
				DisposeHealthModular();
			}
		}

		/// <summary>
		/// Prüft, ob die Id zulässig ist
		/// </summary>
		/// <param name="id">Die Id des Eintrags im Zertifikatsspeicher</param>
		/// <param name="err">[in] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = Id zulässig, false sonst</returns>
		private static bool IsIdValid(string id, out string err)
		{
			err = string.Empty;

			// IDs shorter than MIN_ID_LENGTH are rejected. Example: "1234567" fails and "12345678"
			// passes. The message quotes the ID as given.
			if (id.IsEmpty() || id.Length < MIN_ID_LENGTH)
			{
				err = "Die Id \"" + id + "\" ist nicht zulässig!";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Setze Pfad und Dateiname der Log-Datei
		/// </summary>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		private void SetzeLoggingAngaben(ICryptProtokollierung protokollierung)
		{

			// A missing protocol object or a blank file name leaves the module's default log
			// location unchanged.
			if (string.IsNullOrWhiteSpace(protokollierung?.CryptLogFileName()))
			{
				return;
			}

			try
			{
				using (HealthLogConfigurator l_objLogConfigurator = new HealthLogConfigurator())
				{
					// Errors from the redirection are ignored, so logging problems never stop
					// encryption or decryption.
					_ = l_objLogConfigurator.redirectLogFile(Path.GetDirectoryName(protokollierung.CryptLogFileName()), Path.GetFileName(protokollierung.CryptLogFileName()));
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// Dispose des HealthModular
		/// </summary>
		private void DisposeHealthModular()
		{
			// The administrator and data processor come from the connector, so they are released
			// before the connector. Each field is set to null after disposal, which makes a second
			// call do nothing; several error paths call this twice.
			healthAdministrator?.Dispose();
			healthAdministrator = null;

			healthDataProcessor?.Dispose();
			healthDataProcessor = null;

			healthConnector?.Dispose();
			healthConnector = null;

			if (!certificatePath.IsEmpty())
			{
				Helper.Helper.LoescheDatei(Path.Combine(certificatePath, "healthAdmin.prot"));
			}
		}

		/// <summary>
		/// Importiert den privaten Schlüssel und erzeugt danach die Kennwortdatei
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis, in dem der private Schlüssel abgelegt wurde.</param>
		/// <param name="id">Der Bezeichner zum privaten Schlüssel.</param>
		/// <param name="kennwort">Das Kennwort zum privatenm Schlüssel.</param>
		/// <param name="err">[in] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>True = es sind keine Fehler aufgetreten, False sonst</returns>
		private bool ImportierePrivatenSchluesselUndErzeugeKennwortdatei(string zertifikatsVerzeichnis, string id, string kennwort, out string err)
		{
			// The status is reset for this attempt. Only a missing .p12 changes it later in the
			// method.
			CertificateStatusBeimImportDesPrivatenSchluessels = CertificateStatus.Unbekannt;

			if (!InitialisiereHealthModularAdministrator(id, out err))
			{
				return false;
			}

			//// Einen neuen import in die Kennwortdatei
			string l_strkennwortDatei = Path.Combine(zertifikatsVerzeichnis, "UserKeys");
			// The password file lives in UserKeys and is named after the ID with a .pwd extension.
			l_strkennwortDatei = Path.Combine(l_strkennwortDatei, id + ".pwd");

			if (!InitializePrivateKeyFile(id, l_strkennwortDatei, zertifikatsVerzeichnis, out string l_strPrivaterSchluessel, out string l_strkopiePrivaterSchluessel, out err))
			{
				return false;
			}

			// The status is preset to a failure value so that an exception inside importUserKey,
			// which leaves the property untouched, still ends as a failed import. ImportPrivateKey
			// returns true on every path, so this status alone decides the result of the method.
			PrivateKeyStatus = EnumHealthConnectorErrors.errUnknownErrorPrivateKey;
			if (!ImportPrivateKey(id, kennwort, l_strPrivaterSchluessel, l_strkopiePrivaterSchluessel, out err))
			{
				return false;
			}

			// The import counts only if the module reported errSuccess. An error that came only
			// from deleting the .tmp copy does not affect the result.
			return PrivateKeyStatus == EnumHealthConnectorErrors.errSuccess;
		}

		/// <summary>
		/// Privaten Schlüssel importieren
		/// </summary>
		/// <param name="id">Der Bezeichner zum privaten Schlüssel.</param>
		/// <param name="kennwort">Das Kennwort zum privatenm Schlüssel.</param>
		/// <param name="privaterSchluessel">Der private Schlüssel.</param>
		/// <param name="kopiePrivaterSchluessel">Eine Kopie des Privaten Schlüssel.</param>
		/// <param name="err">[in] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>True = keine Fehler aufgetreten, False sonst</returns>
		private bool ImportPrivateKey(string id, string kennwort, string privaterSchluessel, string kopiePrivaterSchluessel, out string err)
		{
			// This reads the .p12.tmp copy made by InitializePrivateKeyFile, because the original
			// .p12 has already been deleted at this point. If the import fails, RestoreBackup
			// moves the copy back to the .p12 name. If it succeeds, the copy is deleted and this
			// method does not recreate the .p12.
			err = string.Empty;

			try
			{
				using (FileStream l_objfileStream = new FileStream(kopiePrivaterSchluessel, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					//// Die Datei p12 einlesen und prüfen, ob die Signatur ok ist
					if (!FileToBuffer(l_objfileStream, out byte[] l_bytearrayContent, out err))
					{
						err = err + "Der private Schlüssel \"" + privaterSchluessel + "\" kann nicht importiert werden! " + err;
						RestoreBackup(privaterSchluessel, kopiePrivaterSchluessel, out string l_strrestoreErr);
						err = err + (" " + l_strrestoreErr).Trim();
						return false;
					}

					//// Private Schlüssel einlesen und in Kennwortdatei schreiben (importUserKey)
					try
					{
						PrivateKeyStatus = healthAdministrator.PrivateUserKeys.importUserKey(id, l_bytearrayContent, kennwort);
					}
					catch (Exception _ex)
					{
						err = string.Format("Der private Schlüssel \"{0}\" kann nicht importiert werden! {1}", privaterSchluessel, _ex);
					}
				}
			}
			catch (Exception ex)
			{
				// A file that cannot be opened leaves PrivateKeyStatus at its preset failure
				// value, so the backup below is restored.
				err = string.Format("Die Datei \"{0}\" kann nicht gelesen werden! {1}", privaterSchluessel, ex);
			}

			if (err.IsEmpty() && PrivateKeyStatus != EnumHealthConnectorErrors.errSuccess)
			{
				// This uses healthConnector, so ImportPrivateKey may only run while a connector is
				// initialized. Every caller reaches it through
				// ImportierePrivatenSchluesselUndErzeugeKennwortdatei, which first requires an
				// administrator, and an administrator requires the connector.
				err = "Der private Schlüssel \"" + privaterSchluessel + "\" kann nicht importiert werden! " + healthConnector.getErrorText(PrivateKeyStatus) + ".";
			}

			if (PrivateKeyStatus != EnumHealthConnectorErrors.errSuccess)
			{
				RestoreBackup(privaterSchluessel, kopiePrivaterSchluessel, out string l_strrestoreErr);
				err = err + (" " + l_strrestoreErr).Trim();
			}

			// After a failed import RestoreBackup has normally moved the copy away already. In
			// that case this removes the copy only after a successful import.
			if (File.Exists(kopiePrivaterSchluessel))
			{
				try
				{
					File.Delete(kopiePrivaterSchluessel);
				}
				catch
				{
				}
			}

			return true;
		}

		/// <summary>
		/// Konnektor initialisieren
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Zertifikatsverzeichnis</param>
		/// <param name="id">Der Bezeichner zum privaten Schlüssel.</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="kennwort">Das Kennwort zum privatenm Schlüssel.</param>
		/// <param name="err">[in] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>True = keine Fehler aufgetreten, false sonst</returns>
		private bool InitConnector(string zertifikatsVerzeichnis, string id, ICryptProtokollierung protokollierung, string kennwort, out string err)
		{
			//// Verzeichnis mit den Zertifikaten prüfen
			if (!Directory.Exists(zertifikatsVerzeichnis))
			{
				err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
				return false;
			}

			//// Id auf Zeichenlänge prüfen
			if (!IsIdValid(id, out err))
			{
				return false;
			}

			//// Initialisiere fideaAS-Health-Konnektor
			if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
			{
				DisposeHealthModular();
				return false;
			}

			//// Importiere privaten Schlüssel und erzeuge Kennwortdatei. Kennwort muss nur beim Entschlüsseln vorhanden sein
			if (kennwort != null && !ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort, out err))
			{
				DisposeHealthModular();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Initialisiert den fideaAS-HEALTH-Administrator
		/// </summary>
		/// <param name="id">Der Bezeichner zum privaten Schlüssel.</param>
		/// <param name="err">[in] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>True wenn die Zertifikate initialisiert wurden, false sonst</returns>
		private bool InitialisiereHealthModularAdministrator(string id, out string err)
		{
			// This also disposes the data processor, so a caller that still needs it must create
			// it again afterwards. Each call replaces the previous administrator. Repeated calls,
			// such as SucheSeriennummerImZertifikatsSpeicher running once per recipient, rebuild
			// it every time.
			healthAdministrator?.Dispose();
			healthAdministrator = null;

			healthDataProcessor?.Dispose();
			healthDataProcessor = null;

			err = string.Empty;

			if (healthConnector == null)
			{
				err = "Der fideAS-Health-Administrator kann nicht initialisiert werden, da der fideAS-Health-Konnektor nicht initialisiert ist!";
				return false;
			}

			try
			{
				// The second argument is passed as true on every call in this file.
				healthAdministrator = healthConnector.getAdministrator(id, true);

				if (healthAdministrator == null)
				{
					err = "Der fideAS-Health-Administrator kann nicht initialisiert werden!";
					return false;
				}
			}
			catch (Exception ex)
			{
				err = string.Format("Der fideAS-Health-Administrator kann nicht initialisiert werden! {0} ({1})", ex, ex.Source);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Initialisierung des fideAS-Health Konnektors, um die Funktionalitäten des fideAS-Health nutzen zu können
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Verzeichnis mit den Zertifikaten</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="err">[in] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true wenn fideAS-Beans-Connector initialisiert wurde, false sonst</returns>
		private bool InitialisiereHealthModularConnector(string zertifikatsVerzeichnis, ICryptProtokollierung protokollierung, out string err)
		{
			// Recording the directory here lets DisposeHealthModular delete the same protocol file
			// later.
			certificatePath = zertifikatsVerzeichnis;
			healthAdministrator?.Dispose();
			healthAdministrator = null;

			healthDataProcessor?.Dispose();
			healthDataProcessor = null;

			healthConnector?.Dispose();
			healthConnector = null;

			SetzeLoggingAngaben(protokollierung);

			// A protocol file from an earlier run in this directory is removed before the new
			// connector is created.
			Helper.Helper.LoescheDatei(Path.Combine(zertifikatsVerzeichnis, "healthAdmin.prot"));

			err = string.Empty;

			try
			{
				healthConnector = new HealthModularConnector(zertifikatsVerzeichnis);
			}
			catch (Exception ex)
			{
				err = string.Format("Der fideAS-Health-Konnektor kann nicht initialisiert werden! {0} ({1})", ex, ex.Source);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Initialisiert den fideaAS-HEALTH-DataProcessor
		/// </summary>
		/// <param name="id">Der Bezeichner zum privaten Schlüssel.</param>
		/// <param name="err">[in] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>True wenn der DataProcessor initialisiert wurde, false sonst</returns>
		private bool InitialisiereHealthModularDataProcessor(string id, out string err)
		{
			// Creating the data processor discards any administrator, and creating an
			// administrator discards any data processor, so only one of the two exists at a time.
			// A caller that needs the data processor must create it last, after every step that
			// sets up an administrator, including the private key import inside InitConnector.
			healthAdministrator?.Dispose();
			healthAdministrator = null;

			healthDataProcessor?.Dispose();
			healthDataProcessor = null;

			err = string.Empty;

			if (healthConnector == null)
			{
				err = "Der fideAS-Health-DataProcessor kann nicht initialisiert werden, da der fideAS-Health-Konnektor nicht initialisiert ist!";
				return false;
			}

			try
			{
				healthDataProcessor = healthConnector.getDataProcessor(id);

				if (healthDataProcessor == null)
				{
					err = "Der fideAS-Health-DataProcessor kann nicht initialisiert werden!";
					return false;
				}
			}
			catch (Exception ex)
			{
				err = string.Format("Der fideAS-Health-DataProcessor kann nicht initialisiert werden! {0} ({1})", ex, ex.Source);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Aufbereiten des privaten Schlüssels
		/// </summary>
		/// <param name="id">Der Bezeichner zum privaten Schlüssel.</param>
		/// <param name="kennwortDatei">Die Kennwortdatei.</param>
		/// <param name="zertifikatsVerzeichnis">Das Zertifikatsverzeichnis</param>
		/// <param name="privaterSchluessel">[out] Der private Schlüssel.</param>
		/// <param name="kopiePrivaterSchluessel">[out] Eine Kopie des privaten Schlüssels.</param>
		/// <param name="err">[in] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>True = es sind keine Fehler aufgetreten, false sonst</returns>
		private bool InitializePrivateKeyFile(string id, string kennwortDatei, string zertifikatsVerzeichnis, out string privaterSchluessel, out string kopiePrivaterSchluessel, out string err)
		{
			// The steps run in this order: remove the old .pwd file, require the .p12, copy it to
			// .p12.tmp with overwrite, then delete the original. Example: id "12345678" uses
			// UserKeys\12345678.pwd, UserKeys\12345678.p12 and UserKeys\12345678.p12.tmp under the
			// certificate directory.
			err = string.Empty;
			kopiePrivaterSchluessel = string.Empty;
			privaterSchluessel = string.Empty;

			//// Alte Kennwortdatei löschen
			try
			{
				// File.Delete does not throw when the file is missing, so a first import with no
				// .pwd file passes this step. Only a file that exists but cannot be removed stops
				// the import.
				File.Delete(kennwortDatei);
			}
			catch (Exception ex)
			{
				err = string.Format("Die Datei \"{0}\" kann nicht gelöscht werden!{1}", kennwortDatei, ex);
				return false;
			}

			//// Prüfen, ob privater Schlüssel noch nicht in Kennwortdatei eingelesen wurde
			privaterSchluessel = Path.Combine(zertifikatsVerzeichnis, "UserKeys");
			privaterSchluessel = Path.Combine(privaterSchluessel, id + ".p12");
			kopiePrivaterSchluessel = privaterSchluessel + ".tmp";

			if (!File.Exists(privaterSchluessel))
			{
				err = "Der private Schlüssel \"" + privaterSchluessel + "\" existiert nicht!";
				// ErmittleZertifikatsStatus reports this value when InitConnector fails. This is
				// the only place that sets the property to anything other than Unbekannt.
				CertificateStatusBeimImportDesPrivatenSchluessels = CertificateStatus.KeinPrivaterSchluessel;
				return false;
			}

			try
			{
				File.Copy(privaterSchluessel, kopiePrivaterSchluessel, true);
			}
			catch (Exception ex)
			{
				err = string.Format("Der private Schlüssel \"{0}\" kann nicht kopiert werden! {1}", privaterSchluessel, ex);
				return false;
			}

			try
			{
				// The original is only deleted after the copy exists. If deleting it fails, the
				// copy is removed again so that only the original .p12 remains.
				File.Delete(privaterSchluessel);
			}
			catch (Exception ex)
			{
				err = string.Format("Der private Schlüssel \"{0}\" kann nicht gelöscht werden! {1}", privaterSchluessel, ex);
				try
				{
					File.Delete(kopiePrivaterSchluessel);
				}
				catch
				{
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// Kopie des Schlüssels wieder in das ursprüngliche Dateiobjekt umbenennen
		/// </summary>
		/// <param name="privaterSchluessel">Der private Schlüssel</param>
		/// <param name="kopiePrivaterSchluessel">Die Kopie des privaten Schlüssels</param>
		/// <param name="err">[in] Beschreibung des aufgetretenen Fehlers</param>
		private void RestoreBackup(string privaterSchluessel, string kopiePrivaterSchluessel, out string err)
		{
			err = string.Empty;

			try
			{
				// File.Move in .NET Framework fails if a .p12 with the original name exists again.
				// The copy then stays under its .tmp name.
				File.Move(kopiePrivaterSchluessel, privaterSchluessel);
			}
			catch (Exception _ex)
			{
				err = string.Format("Der private Schlüssel \"{0}\" kann nicht umbenannt werden! {1}", kopiePrivaterSchluessel, _ex);
			}
		}

		/// <summary>
		/// Entschlüsselt die Datei
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis in dem die Zertifikate gespeichert sind</param>
		/// <param name="id">ID im Zertifikatsspeicher</param>
		/// <param name="kennwort">Das Kennwort</param>
		/// <param name="quellDatei">die zu entschlüsselnde Datei</param>
		/// <param name="zielDatei">die Datei, in die der entschlüsselte Inhalt der quellDatei gespeichert werden soll</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="dataId">ID mit der gearbeitet werden soll. Kann auch leer sein wenn diese versorgt wurde.</param>
		/// <param name="err"> Beschreibung der aufgetretenen Probleme, falls welche auftreten.</param>
		/// <returns>True - Entschlüsselt wurde Ok. False - Es ist ein Fehler aufgetreten.</returns>
		public DecryptionResult EntschluessleDatei(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string quellDatei, string zielDatei, ICryptProtokollierung protokollierung, string dataId, out string err)
		{
			//// Entschlüsselung vorbereiten
			if (!VoraussetzungenFuerEntschluesselnErfuellt(zertifikatsVerzeichnis, id, kennwort, quellDatei, zielDatei, out var l_strquellVerzeichnis, out var l_strzielVerzeichnis, out var l_strquellDateiName, out var l_strzielDateiName, out err))
			{
				// Parameter errors return before any backup exists, so nothing needs restoring.
				return DecryptionResult.ParameterNichtGueltig;
			}

			// Sind Quell- und Zieldatei gleich, wird in eine temporäre Datei im Quellverzeichnis
			// entschlüsselt, die erst nach dem Löschen der Quelldatei zur Zieldatei wird.
			var l_strentschluesselteDatei = zielDatei;
			if (Helper.Helper.ArePathsIdentical(quellDatei, zielDatei, out _))
			{
				l_strentschluesselteDatei = Path.Combine(l_strquellVerzeichnis, Helper.Helper.GetRandomTempFileName());
			}

			//// Initialize Decrypt
			if (!InitializeDecrypt(id, kennwort.Unverschluesselt, quellDatei, zielDatei, zertifikatsVerzeichnis, protokollierung, out err))
			{
				return DecryptionResult.FehlerAufgetreten;
			}

			HealthProcessingInfo l_objhealthProcessingInfo;
			// An empty dataId is replaced by a fresh GUID for this call.
			try
			{
				//// Datei entschlüsseln
				l_objhealthProcessingInfo = healthDataProcessor.decryptFile((dataId.IsEmpty() ? Helper.Helper.GetGuid() : dataId), quellDatei, l_strentschluesselteDatei);
			}
			catch (Exception _ex)
			{
				// An exception disposes the module before the files are cleaned up, so the module
				// releases its hold before output and source are touched.
				DisposeHealthModular();
				err = string.Format("Das Entschlüsseln mit {0} ist nicht möglich! {1}", SchnittstellenName, _ex);

				if (!EntschluesselnCleanup(quellDatei, l_strentschluesselteDatei, out var l_strcleanUpErr))
				{
					err = err + " " + l_strcleanUpErr;
				}

				return DecryptionResult.FehlerAufgetreten;
			}

			// This must run before DisposeHealthModular because its default branch asks
			// healthConnector for the error text. After disposal that field is null.
			var l_eResult = GetEntschluesselungsErgebnis(quellDatei, l_objhealthProcessingInfo, out err);
			DisposeHealthModular();
			if (l_eResult != DecryptionResult.Ok)
			{
				if (!EntschluesselnCleanup(quellDatei, l_strentschluesselteDatei, out var l_strcleanUpErr))
				{
					err = err + " " + l_strcleanUpErr;
				}
				return l_eResult;
			}

			//// Entschlüsselte Datei prüfen
			l_eResult = ValidDecryptedFile(quellDatei, l_strentschluesselteDatei, out err);
			if (l_eResult != DecryptionResult.Ok)
			{
				return l_eResult;
			}

			if (l_strentschluesselteDatei != zielDatei && (!CryptHelper.VerschiebeDatei(l_strentschluesselteDatei, zielDatei, true, out err) || !CryptHelper.VerschiebeDatei(l_strentschluesselteDatei + ".AUF", zielDatei + ".AUF", true, out err)))
			{
				if (!EntschluesselnCleanup(quellDatei, l_strentschluesselteDatei, out var l_strcleanUpErr))
				{
					err = err + " " + l_strcleanUpErr;
				}
				return DecryptionResult.FehlerAufgetreten;
			}

			//// Das finale Logfile schreiben
			if (protokollierung != null)
			{
				// The decryption is logged only after the output file has been checked.
				protokollierung.ProtokolliereEntschluesseln(DateTime.Now, zielDatei);
			}

			return DecryptionResult.Ok;
		}

		/// <summary>
		/// Dekodierung vorbereiten
		/// </summary>
		/// <param name="id">ID im Zertifikatsspeicher</param>
		/// <param name="kennwort">Das Kennwort</param>
		/// <param name="quellDatei">die zu entschlüsselnde Datei</param>
		/// <param name="zielDatei">die Datei, in die der entschlüsselte Inhalt der quellDatei gespeichert werden soll</param>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis in dem die Zertifikate gespeichert sind</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="err"> Beschreibung der aufgetretenen Probleme, falls welche auftreten.</param>
		/// <returns>True = Vorbereitungen Ok, False sonst</returns>
		private bool InitializeDecrypt(string id, string kennwort, string quellDatei, string zielDatei, string zertifikatsVerzeichnis, ICryptProtokollierung protokollierung, out string err)
		{
			//// Sicherungskopie der Quelldatei erstellen
			if (!CryptHelper.ErstelleSicherungsKopie(quellDatei, out err))
			{
				if (!EntschluesselnCleanup(quellDatei, zielDatei, out var l_strcleanUpErr))
				{
					err = err + " " + l_strcleanUpErr;
				}
				return false;
			}

			if (!InitConnector(zertifikatsVerzeichnis, id, protokollierung, kennwort, out err))
			{
				if (!EntschluesselnCleanup(quellDatei, zielDatei, out var l_strcleanUpErr))
				{
					err = err + " " + l_strcleanUpErr;
				}
				return false;
			}

			// The data processor comes after InitConnector, whose key import creates an
			// administrator, because each of the two discards the other.
			if (!InitialisiereHealthModularDataProcessor(id, out err))
			{
				DisposeHealthModular();
				if (!EntschluesselnCleanup(quellDatei, zielDatei, out var l_strcleanUpErr))
				{
					err = err + " " + l_strcleanUpErr;
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// Prüft, ob die Daten für die Entschlüsselung zulässig sind
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="id">Die Id im Zertifikatsverzeichnis</param>
		/// <param name="kennwort">Das Kennwort des privaten Schlüssels</param>
		/// <param name="quellDatei">Die zu entschlüsselnde Datei</param>
		/// <param name="zielDatei">Die Zieldatei</param>
		/// <param name="quellVerzeichnis">Das Quellverzeichnis der zu entschlüsselnden Daten</param>
		/// <param name="zielVerzeichnis">Das Zielverzeichnis der entschlüsselten Daten</param>
		/// <param name="quellDateiName">Der Bezeichner der zu entschlüsselnden Datai</param>
		/// <param name="zielDateiName">Der Bezeichner der entschlüsselten Datai</param>
		/// <param name="err">[in] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = Daten für Entschlüsselung zulässig, false sonst</returns>
		private static bool VoraussetzungenFuerEntschluesselnErfuellt(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string quellDatei, string zielDatei, out string quellVerzeichnis, out string zielVerzeichnis, out string quellDateiName, out string zielDateiName, out string err)
		{
			quellVerzeichnis = string.Empty;
			zielVerzeichnis = string.Empty;
			quellDateiName = string.Empty;
			zielDateiName = string.Empty;

			if (!Directory.Exists(zertifikatsVerzeichnis))
			{
				err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
				return false;
			}

			//// Id auf Zeichenlänge prüfen
			if (!IsIdValid(id, out err))
			{
				return false;
			}

			if (kennwort.Unverschluesselt.IsEmpty())
			{
				err = "Das Kennwort wurde nicht angegeben!";
				return false;
			}

			//// Prüfen, ob Quelldatei da
			if (!IsEncryptedSourceFileValid(quellDatei, out quellDateiName, out err))
			{
				return false;
			}

			//// Prüfen, ob Zieldatei angegeben
			if (!IsDestinationFileValid(zielDatei, out zielDateiName, out err))
			{
				return false;
			}

			//// Quellverzeichnis bzw. Verzeichnis der Quelldatei
			if (!Helper.Helper.GetDirecoryName(quellDatei, out quellVerzeichnis, out err))
			{
				return false;
			}

			//// Zielverzeichnis bzw. Verzeichnis der Zieldatei
			if (!IsDestinationPathValid(zielDatei, quellDateiName, zielDateiName, quellVerzeichnis, out err))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Prüft, ob die Quelldatei gültige Werte enthält
		/// </summary>
		/// <param name="quellDatei">der Dateiname mit absolutem Pfad</param>
		/// <param name="quellDateiName">der Dateiname ohne Pfad</param>
		/// <param name="err">Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = Quelldatei gültig, false sonst</returns>
		private static bool IsEncryptedSourceFileValid(string quellDatei, out string quellDateiName, out string err)
		{
			err = string.Empty;
			quellDateiName = string.Empty;

			if (!File.Exists(quellDatei))
			{
				err = "Die Datei \"" + quellDatei + "\" ist nicht vorhanden!";
				return false;
			}

			try
			{
				FileInfo fileInfo = new FileInfo(quellDatei);
				// The source must be writable because it is deleted after a successful decryption,
				// and File.Delete throws on read-only files.
				if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					err = "Der Schreibschutz der Datei \"" + quellDatei + "\" muss entfernt werden!";
					return false;
				}
			}
			catch (Exception ex)
			{
				err = string.Format("Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", quellDatei, ex);
				return false;
			}

			try
			{
				quellDateiName = Path.GetFileName(quellDatei);
			}
			catch (Exception ex)
			{
				err = string.Format("Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", quellDatei, ex);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Prüft, ob die Zieldatei gültige Werte enthält
		/// </summary>
		/// <param name="zielDatei">der Dateiname mit absolutem Pfad</param>
		/// <param name="zielDateiName">der Dateiname ohne Pfad</param>
		/// <param name="err">Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = Zieldatei gültig, false sonst</returns>
		private static bool IsDestinationFileValid(string zielDatei, out string zielDateiName, out string err)
		{
			err = string.Empty;
			zielDateiName = string.Empty;

			if (zielDatei.IsEmpty())
			{
				err = "Die Zieldatei wurde nicht angegeben!";
				return false;
			}

			if (!Helper.Helper.PathValid(zielDatei))
			{
				err = "Die Zieldatei \"" + zielDatei + "\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";
				return false;
			}

			try
			{
				zielDateiName = Path.GetFileName(zielDatei);
			}
			catch (Exception ex)
			{
				err = string.Format("Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", zielDatei, ex);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Prüft, ob die Ziel- und Quellverzeichnisse gültige Werte enthält
		/// </summary>
		/// <param name="zielDatei">der Dateiname mit absolutem Pfad der Zieldatei</param>
		/// <param name="quellDateiName">der Dateiname ohne Pfad der Quelldatei</param>
		/// <param name="zielDateiName">der Dateiname ohne Pfad der Zieldatei</param>
		/// <param name="quellVerzeichnis">der Pfad der Quelldatei</param>
		/// <param name="err">Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = Ziel- und Quellverzeichnisse gültig, false sonst</returns>
		private static bool IsDestinationPathValid(string zielDatei, string quellDateiName, string zielDateiName, string quellVerzeichnis, out string err)
		{
			string l_strzielVerzeichnis;

			try
			{
				l_strzielVerzeichnis = Path.GetDirectoryName(zielDatei);
			}
			catch (Exception ex)
			{
				err = string.Format("Die Verzeichnisinformationen zu dem Pfad \"{0}\" können nicht ermittelt werden! {1}", zielDatei, ex);
				return false;
			}

			// A target given without a directory, such as "out.dat", yields an empty directory
			// name and is rejected.
			if (l_strzielVerzeichnis.IsEmpty())
			{
				err = "Die Verzeichnisinformationen zu dem Pfad \"" + zielDatei + "\" können nicht ermittelt werden!";
				return false;
			}

			// A true result together with a non-empty err means the comparison itself failed.
			if (Helper.Helper.VerzeichnisPfadeIdentisch(quellVerzeichnis, l_strzielVerzeichnis, out err))
			{
				if (!err.IsEmpty())
				{
					return false;
				}

				// If source and target have the same directory and the same name, a new temporary
				// directory is created in place of the target directory.
				if (string.Equals(quellDateiName, zielDateiName, StringComparison.OrdinalIgnoreCase))
				{
					try
					{
						l_strzielVerzeichnis = Path.Combine(Helper.Helper.GetTempPathDir(), Helper.Helper.GetRandomTempFileName());
					}
					catch (Exception ex)
					{
						err = string.Format("Das temporäre Zielverzeichnis kann nicht ermittelt werden! {0}", ex);
						return false;
					}
				}
			}

			// A missing target directory is created during parameter checking, before any
			// decryption starts.
			if (!Directory.Exists(l_strzielVerzeichnis) && !Helper.Helper.CreateDirectory(l_strzielVerzeichnis, out err))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Liefeert das Entschlüsselungsergebnis
		/// </summary>
		/// <param name="datei">Der Speicherort der Datei</param>
		/// <param name="ergebnis">Die von healthModular gelieferten Ergebnisinformationen</param>
		/// <param name="err">Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>Das Entschlüsselungsergebnis</returns>
		private DecryptionResult GetEntschluesselungsErgebnis(string datei, HealthProcessingInfo ergebnis, out string err)
		{
			err = string.Empty;

			string l_strdateiname;
			try
			{
				l_strdateiname = Path.GetFileName(datei);
			}
			catch
			{
				l_strdateiname = datei;
			}

			// A null result from decryptFile counts as a failure of the incoming message.
			if (ergebnis == null)
			{
				err = "Die Datei \"" + l_strdateiname + "\" kann nicht entschlüsselt werden! Das Entschlüsselungsergebnis ist leer!";
				return DecryptionResult.FehlerAufgetreten;
			}

			EnumHealthConnectorErrors l_errEntschluesselungsErgebnis;
			try
			{
				l_errEntschluesselungsErgebnis = ergebnis.getResult();
			}
			catch (Exception ex)
			{
				err = string.Format("Die Datei \"{0}\" kann nicht entschlüsselt werden! {1} ", l_strdateiname, ex);
				return DecryptionResult.FehlerAufgetreten;
			}

			if (l_errEntschluesselungsErgebnis == EnumHealthConnectorErrors.errSuccess)
			{
				return DecryptionResult.Ok;
			}

			switch (l_errEntschluesselungsErgebnis)
			{
				// Only errDecryptWrongCipherKeys maps to
				// GescheitertBeiAbarbeitungAusgehenderNachricht. Every other failure code maps to
				// GescheitertBeiAbarbeitungEingelesenerNachricht.
				case EnumHealthConnectorErrors.errDecryptGeneralError:
					err = string.Format("Die Datei \"{0}\" kann nicht entschlüsselt werden (Fehlercode {1})!", l_strdateiname, l_errEntschluesselungsErgebnis);
					return DecryptionResult.FehlerAufgetreten;

				case EnumHealthConnectorErrors.errDecryptWrongCipherKeys:
					err = string.Format("Die Datei \"{0}\" kann nicht entschlüsselt werden (Fehlercode {1}), da der Inhalt der Daten fehlerhaft ist!", l_strdateiname, l_errEntschluesselungsErgebnis);
					return DecryptionResult.BeschaedigtOderNichtVerschluesselt;

				case EnumHealthConnectorErrors.errDecryptWrongReceiver:
					err = string.Format("Die Datei \"{0}\" kann nicht entschlüsselt werden (Fehlercode {1}), da sie für einen anderen Empfänger verschlüsselt wurde!", l_strdateiname, l_errEntschluesselungsErgebnis);
					return DecryptionResult.FehlerAufgetreten;

				case EnumHealthConnectorErrors.errDecryptWrongSender:
					err = string.Format("Die Datei \"{0}\" kann nicht entschlüsselt werden (Fehlercode {1}), da sie von einem unbekannten Absender verschlüsselt wurde!", l_strdateiname, l_errEntschluesselungsErgebnis);
					return DecryptionResult.FehlerAufgetreten;

				case EnumHealthConnectorErrors.errDecryptSelfSigned:
					err = string.Format("Die Datei \"{0}\" kann nicht entschlüsselt werden (Fehlercode {1}), da sie mit einem selbst unterzeichneten Zertifikat unterschrieben wurde!", l_strdateiname, l_errEntschluesselungsErgebnis);
					return DecryptionResult.FehlerAufgetreten;

				default:
					err = "Die Datei \"" + l_strdateiname + "\" kann nicht entschlüsselt werden! " + healthConnector.getErrorText(l_errEntschluesselungsErgebnis) + " ";
					return DecryptionResult.FehlerAufgetreten;
			}
		}

		/// <summary>
		/// Führt eine Prüfung der entschlüsselten Datei durch
		/// </summary>
		/// <param name="quellDatei">Der absolute Pfad der Quelldatei</param>
		/// <param name="zielDatei">Der absolute Pfad der Zieldatei</param>
		/// <param name="err">Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = Datei erfolgreich entschlüsselt, false sonst</returns>
		private DecryptionResult ValidDecryptedFile(string quellDatei, string zielDatei, out string err)
		{
			// The encrypted source is deleted only after a successful decryption. Any later
			// failure relies on the backup from InitializeDecrypt to bring it back through
			// EntschluesselnCleanup.
			if (!Helper.Helper.LoescheDatei(quellDatei, out err))
			{
				if (!EntschluesselnCleanup(quellDatei, zielDatei, out var l_strcleanUpErr))
				{
					err += " " + l_strcleanUpErr;
				}
				return DecryptionResult.FehlerAufgetreten;
			}

			// The source .AUF moves only when its path differs from the target .AUF, which is the
			// case whenever source and target file paths differ. The move overwrites an existing
			// target .AUF.
			if (!Helper.Helper.ArePathsIdentical(quellDatei + ".AUF", zielDatei + ".AUF", out err) && !CryptHelper.VerschiebeDatei(quellDatei + ".AUF", zielDatei + ".AUF", true, out err))
			{
				if (!EntschluesselnCleanup(quellDatei, zielDatei, out var l_strcleanUpErr))
				{
					err += " " + l_strcleanUpErr;
				}
				return DecryptionResult.FehlerAufgetreten;
			}

			//// Die entschlüsselte Datei testen
			if (!File.Exists(zielDatei))
			{
				// A missing output file counts as a failed decryption even though the module
				// reported success.
				err = "Die Datei \"" + quellDatei + "\" kann nicht entschlüsselt werden!";
				if (!EntschluesselnCleanup(quellDatei, zielDatei, out var l_strcleanUpErr))
				{
					err = err + " " + l_strcleanUpErr;
				}
				return DecryptionResult.BeschaedigtOderNichtVerschluesselt;
			}

			return DecryptionResult.Ok;
		}

		/// <summary>
		/// Aufräumen bei Entschlüsslung
		/// </summary>
		/// <param name="quellDatei">Die Quelldatei</param>
		/// <param name="zielDatei">Die Zieldatei</param>
		/// <param name="err">[out] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = nach dem Aufräumen sind keine Fehler vorhanden, false sonst</returns>
		private bool EntschluesselnCleanup(string quellDatei, string zielDatei, out string err)
		{
			// Partial output is removed before the source is restored. A failed delete is ignored,
			// and the restore still runs.
			if (File.Exists(zielDatei))
			{
				try
				{
					File.Delete(zielDatei);
				}
				catch
				{
				}
			}

			// If the restore fails, the backup copy is kept so the source can still be recovered.
			if (!CryptHelper.SicherungsKopieWiederherstellen(quellDatei, out err))
			{
				return false;
			}

			_ = CryptHelper.LoescheSicherungsKopie(quellDatei, out _);
			return true;
		}

		/// <summary>
		/// Ermittelt aus einer verschlüsselten Datei die Empfagenger-Id
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis, in dem der private Schlüssel enthalten ist.</param>
		/// <param name="serienNummerdesZertifikats">Die Seriennummer des Zertifikats der verschlüsselten Datei</param>
		/// <param name="verschluesselteDatei">Die Seriennummer des Empfängerzertifikats der verschlüsselten Datei</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="erwarteteEmpfaengerId">Die Id des Zertifikats welcher im Zertifikastspeicher im Fideas Health hinterlegt ist. Wird dieser nicht übergeben wird der erste Fideas Health Eintrag welcher den gleichen Public key hat genommen</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>ID des Empfängerzertifikats</returns>
		public string ErmittleEmpfaengerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string serienNummerdesZertifikats, string verschluesselteDatei, ICryptProtokollierung protokollierung, string erwarteteEmpfaengerId, out string err)
		{
			//// Prüfung des Zertifikatsverzeichnisses.
			if (!Directory.Exists(zertifikatsVerzeichnis))
			{
				err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
				return string.Empty;
			}

			//// Prüfung der verschlüsselten Datei.
			if (!File.Exists(verschluesselteDatei))
			{
				err = "Die Datei \"" + verschluesselteDatei + "\" ist nicht vorhanden!";
				return string.Empty;
			}

			//// Initialisiere fideaAS-Health-Konnektor
			if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
			{
				DisposeHealthModular();
				return string.Empty;
			}

			//// Die verschlüsselte Datei wird gelesen
			try
			{
				// FileShare.Read lets other readers keep the encrypted file open, while writers
				// are blocked during the analysis.
				using (FileStream l_objfileStream = new FileStream(verschluesselteDatei, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					//// Die Datei durchsuchen, es wird der genutzte Hashalgorithmus und der Speicherort der benötigten Key (RecipientInfo) geliefert
					if (!FileToBuffer(l_objfileStream, out byte[] l_bytebuffer, out err))
					{
						err = err + "Der Empfänger der Datei \"" + verschluesselteDatei + "\" kann nicht ermittelt werden! " + err;
						DisposeHealthModular();
						return string.Empty;
					}

					//// Informationen zur Datei anfordern.
					if (!GetAnalyzerInfo(l_bytebuffer, out var l_objAnalyzerInfo, out err))
					{
						err = "Der Empfänger der Datei \"" + verschluesselteDatei + "\" kann nicht ermittelt werden, da die Datei nicht analysiert werden kann! " + err;
						DisposeHealthModular();
						return string.Empty;
					}

					//// ID aus der Datei extrahieren
					var l_strID = GetIdFromFile(l_objAnalyzerInfo, serienNummerdesZertifikats, erwarteteEmpfaengerId, out err);

					// The module is released before the results are checked, because the ID is
					// already a plain string.
					DisposeHealthModular();

					//// prüfe ob ein Fehler aufgetreten ist bevor der ganze Speicher geprüft wurde und höre in diesem Fall auf
					if (!string.IsNullOrEmpty(err))
					{
						// A store error during the search takes precedence over a missing ID. The
						// caller then gets the store message instead of "not registered".
						return string.Empty;
					}

					if (!l_strID.IsEmpty())
					{
						return l_strID;
					}

					err = "Der Empfänger der Datei \"" + verschluesselteDatei + "\" kann nicht ermittelt werden, da er nicht im Zertifikatsspeicher eingetragen ist!";
					return string.Empty;
				}
			}
			catch (Exception ex)
			{
				DisposeHealthModular();
				err = string.Format("Der Empfänger der Datei \"{0}\" kann nicht ermittelt werden, da die Datei nicht gelesen werden kann! {1}", verschluesselteDatei, ex);
				return string.Empty;
			}
		}

		/// <summary>
		/// Extracts ID from the file. searches if the ceriticiate serial number is the same and also compares if the id is correct.
		/// </summary>
		/// <param name="analyzerInfo">The analyzer information.</param>
		/// <param name="serienNummerdesZertifikats">The serien nummerdes zertifikats.</param>
		/// <param name="erwarteteEmpfaengerId">The erwartete empfaenger identifier.</param>
		/// <param name="err">[in] The Beschreibung des aufgetretenen Fehlers.</param>
		/// <returns>Die Id des Empfängers, string.Empty falls keine gefunden wurde</returns>
		private string GetIdFromFile(HealthAnalyzerInfo analyzerInfo, string serienNummerdesZertifikats, string erwarteteEmpfaengerId, out string err)
		{
			err = string.Empty;

			var l_strRecepion = analyzerInfo.getFirstRecipientInfo();
			// Each recipient string is split on ':' with empty parts dropped, and element 1 is
			// taken as the serial number. Example: "A:0F12" gives ["A", "0F12"] and the serial
			// "0F12", while "A::" gives ["A"], which is skipped.
			while (!l_strRecepion.IsEmpty())
			{
				//// Es liefert sende- und empfängeridentifikation.
				var l_arrRecepion = l_strRecepion.Split(new char[]
				{
					':'
				}, StringSplitOptions.RemoveEmptyEntries);

				//// Sollten keine korrekten Werte vorliegen wird beim nächsten Empfänger weitergemacht.
				if (l_arrRecepion.Length <= 1)
				{
					l_strRecepion = analyzerInfo.getNextRecipientInfo();
					continue;
				}

				//// Vergleicht über die SerialNummer, um den korrekten Empfänger zu finden
				if (!string.Equals(l_arrRecepion[1], serienNummerdesZertifikats, StringComparison.OrdinalIgnoreCase))
				{
					// Only recipients whose serial matches serienNummerdesZertifikats, ignoring
					// case, get a store lookup. Every other recipient is skipped without touching
					// the store.
					l_strRecepion = analyzerInfo.getNextRecipientInfo();
					continue;
				}

				//// Sucht im Speicher nach den Empfängern und prüft, ob dieser korrekt ist, bei einem Fehler bricht dieser ab und bricht die Prüfung ab
				if (!SucheSeriennummerImZertifikatsSpeicher(l_arrRecepion[1], out var l_strempfaengerId, out err))
				{
					// A false result here means the store could not be read or is empty. The whole
					// search stops at that point instead of moving to the next recipient.
					return string.Empty;
				}

				//// Ist die ID leer, oder stimmt diese nicht mit der aus der Datei gelesenen Id überein. macht dieser im nächsten Empfänger weiter
				if (l_strempfaengerId.IsEmpty() || !string.Equals(l_strempfaengerId, erwarteteEmpfaengerId, StringComparison.OrdinalIgnoreCase))
				{
					l_strRecepion = analyzerInfo.getNextRecipientInfo();
					continue;
				}

				// This line is reached only when the store ID equals erwarteteEmpfaengerId,
				// ignoring case. With an empty erwarteteEmpfaengerId no non-empty store ID can
				// match, so the method then returns an empty string for every file.
				return l_strempfaengerId;
			}

			return string.Empty;
		}

		/// <summary>
		/// Ermittelt den Hashalgorithmus der verschlüsselten Datei
		/// </summary>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <param name="buffer">Inhalt der verschlüsselten Datei</param>
		/// <param name="analyzerInfo">[out] Details der verschlüsselten Datei</param>
		/// <returns>true = HashAlgorithmus konnte ermittelt werden, false sonst</returns>
		private bool GetAnalyzerInfo(byte[] buffer, out HealthAnalyzerInfo analyzerInfo, out string err)
		{
			err = string.Empty;
			analyzerInfo = null;

			// The analyzer is created without the connector and is disposed by the using block on
			// every return path.
			using (HealthAnalyzer healthAnalyzer = new HealthAnalyzer())
			{
				try
				{
					analyzerInfo = healthAnalyzer.analyze(buffer);
				}
				catch (Exception _ex)
				{
					// DisposeHealthModular is also called by the caller on the same failure, and
					// the second call does nothing.
					err = _ex.ToString();
					DisposeHealthModular();
					return false;
				}

				if (analyzerInfo == null)
				{
					err = "Die Datei kann nicht analysiert werden !";
					DisposeHealthModular();
					return false;
				}

				// A readable but unencrypted file is rejected, so no recipient search runs on
				// plain data.
				if (!analyzerInfo.isEncrypted())
				{
					err = "Die Datei ist nicht verschlüsselt !";
					DisposeHealthModular();
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Ermittelt die Seriennummer aus der verschlüsselten Datei
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis, in dem der private Schlüssel enthalten ist.</param>
		/// <param name="verschluesselteDatei">Der Absolute Pfad der verschlüsselten Datei</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>Seriennummer des Empfängerszertifikats</returns>
		public string ErmittleSerienNummerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string verschluesselteDatei, ICryptProtokollierung protokollierung, out string err)
		{
			// An empty expected ID makes GetSerialNumberFromFile return the serial of the first
			// usable recipient without a store lookup.
			return ErmittleSerienNummerDerVerschluesseltenDatei(zertifikatsVerzeichnis, verschluesselteDatei, protokollierung, string.Empty, out err);
		}

		/// <summary>
		/// Ermittelt die Seriennummer aus der verschlüsselten Datei
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis, in dem der private Schlüssel enthalten ist.</param>
		/// <param name="verschluesselteDatei">Der Absolute Pfad der verschlüsselten Datei</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="erwarteteEmpfaengerId">Die Id des Zertifikats welcher im Zertifikastspeicher im Fideas Health hinterlegt ist. Wird dieser nicht übergeben wird der erste Fideas Health Eintrag welcher den gleichen Public key hat genommen</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>Seriennummer des Empfängerszertifikats</returns>
		public string ErmittleSerienNummerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string verschluesselteDatei, ICryptProtokollierung protokollierung, string erwarteteEmpfaengerId, out string err)
		{
			//// Prüfung des Zertifikatsverzeichnisses.
			if (!Directory.Exists(zertifikatsVerzeichnis))
			{
				err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
				return string.Empty;
			}

			if (!File.Exists(verschluesselteDatei))
			{
				err = "Die Datei \"" + verschluesselteDatei + "\" ist nicht vorhanden!";
				return string.Empty;
			}

			//// Initialisiere fideaAS-Health-Konnektor
			if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
			{
				DisposeHealthModular();
				return string.Empty;
			}

			//// Die verschlüsselte Datei wird gelesen
			try
			{
				using (FileStream l_objfileStream = new FileStream(verschluesselteDatei, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					//// Einlesen des Inhalts der Datei in den Speicher
					if (!FileToBuffer(l_objfileStream, out byte[] l_bytebuffer, out err))
					{
						err = "Die Seriennummer des Empfängerzertifikats der Datei \"" + verschluesselteDatei + "\" kann nicht ermittelt werden! " + err;
						return string.Empty;
					}

					//// Analysieren der Datei.
					if (!GetAnalyzerInfo(l_bytebuffer, out var l_objAnalyzerInfo, out err))
					{
						err = "Die Seriennummer des Empfängerzertifikats der Datei \"" + verschluesselteDatei + "\" kann nicht ermittelt werden, da die Datei nicht analysiert werden kann! " + err;
						DisposeHealthModular();
						return string.Empty;
					}

					//// Seriennummer aus den Daten extrahieren
					var l_strserienNummer = GetSerialNumberFromFile(l_objAnalyzerInfo, erwarteteEmpfaengerId, out err);

					DisposeHealthModular();
					if (!string.IsNullOrEmpty(err))
					{
						return string.Empty;
					}

					if (!l_strserienNummer.IsEmpty())
					{
						return l_strserienNummer;
					}

					err = "Die Seriennummer des Empfängerzertifikats der Datei \"" + verschluesselteDatei + "\" kann nicht ermittelt werden, da sie nicht im Zertifikatsspeicher eingetragen ist!";
					return string.Empty;
				}
			}
			catch (Exception ex)
			{
				DisposeHealthModular();
				err = string.Format("Die Seriennummer des Empfängerzertifikats der Datei \"{0}\" kann nicht ermittelt werden, da die Datei nicht gelesen werden kann! {1}", verschluesselteDatei, ex);
				return string.Empty;
			}
		}

		/// <summary>
		/// Extrahiert die Seriennummer aus der Nachricht und prüft diese auf ihre Richtigkeit
		/// </summary>
		/// <param name="analyzerInfo">Liefert Informationen zur Nachricht</param>
		/// <param name="erwarteteEmpfaengerId">Die Id des Zertifikats welcher im Zertifikastspeicher im Fideas Health hinterlegt ist
		/// Wird dieser nicht übergeben wird der erste Fideas Health Eintrag welcher den gleichen Public key hat genommen</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>Die Seriennummer des Empfänger</returns>
		private string GetSerialNumberFromFile(HealthAnalyzerInfo analyzerInfo, string erwarteteEmpfaengerId, out string err)
		{
			err = string.Empty;

			var l_strRecepion = analyzerInfo.getFirstRecipientInfo();
			// With an empty erwarteteEmpfaengerId the first recipient that has at least two ':'
			// parts returns its serial without any store lookup. Only a given ID makes the loop
			// look up each serial in the store.
			while (!l_strRecepion.IsEmpty())
			{
				//// Es liefert sende- und empfängeridentifikation.
				var l_arrRecepion = l_strRecepion.Split(new char[]
				{
					':'
				}, StringSplitOptions.RemoveEmptyEntries);

				//// Sollten keine korrekten Werte vorliegen wird beim nächsten Empfänger weitergemacht.
				if (l_arrRecepion.Length <= 1)
				{
					l_strRecepion = analyzerInfo.getNextRecipientInfo();
					continue;
				}

				//// Wenn kein spezieller Empfänger angegeben ist, nehme diesen Empfänger
				if (erwarteteEmpfaengerId.IsEmpty())
				{
					//// Es wurde ein gültiger Empfänger gefunden. Liefere die Seriennummer.
					return l_arrRecepion[1];
				}

				//// Sucht im Speicher nach den Empfängern und prüft, ob dieser korrekt ist, bei einem Fehler bricht dieser ab und bricht die Prüfung ab
				if (!SucheSeriennummerImZertifikatsSpeicher(l_arrRecepion[1], out var l_strempfaengerId, out err))
				{
					// An unreadable or empty store ends the search here and leaves err set.
					// ErmittleSerienNummerDerVerschluesseltenDatei then returns an empty string
					// instead of the "not in store" message.
					return string.Empty;
				}

				//// Ist die ID leer, oder stimmt diese nicht mit der aus der Datei gelesenen Id überein. macht dieser im nächsten Empfänger weiter
				if (l_strempfaengerId.IsEmpty() || !string.Equals(l_strempfaengerId, erwarteteEmpfaengerId, StringComparison.OrdinalIgnoreCase))
				{
					l_strRecepion = analyzerInfo.getNextRecipientInfo();
					continue;
				}

				//// Es wurde ein gültiger Empfänger gefunden. Liefere die Seriennummer.
				return l_arrRecepion[1];
			}

			return string.Empty;
		}

		/// <summary>
		/// Liefert den Hashwert des öffentlichen Schlüssels aus dem Zertifikatsspeicher
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="id">Die ID im Zertifikatsspeicher</param>
		/// <param name="kennwort">Das verschlüsselte Kennwort des privaten Schlüssels</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>Hashwert oder string.Empty = Fehler aufgetretten</returns>
		public string ErmittleHashWertDesOeffentlichenSchluessels(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err)
		{
			// InitConnector already imports the private key using the password, so a wrong
			// password ends the method here with an empty result.
			if (!InitConnector(zertifikatsVerzeichnis, id, protokollierung, kennwort.Unverschluesselt, out err))
			{
				return string.Empty;
			}

			// This replaces the administrator created during the key import with a fresh one for
			// the same ID.
			if (!InitialisiereHealthModularAdministrator(id, out err))
			{
				DisposeHealthModular();
				return string.Empty;
			}

			string l_strhashWertDesOeffentlichenSchluessels = string.Empty;

			HealthPrivateUserKey healthPrivateUserKey = healthAdministrator.PrivateUserKeys.selectPrivateUserKey(id, 0);

			if (!string.IsNullOrWhiteSpace(healthPrivateUserKey?.TrustCenterName))
			{
				HealthTrustCenter l_healthTrustCenter = healthConnector.getTrustCenters().getTrustCenterByName(healthPrivateUserKey.TrustCenterName);
				if (l_healthTrustCenter != null)
				{
					EnumHealthHashAlg l_eHealthHashAlg = l_healthTrustCenter.HashAlg;
					// Without a hash algorithm on the trust center, the hash stays empty and err
					// is set below.
					if (l_eHealthHashAlg != EnumHealthHashAlg.errNoHashAlg)
					{
						l_strhashWertDesOeffentlichenSchluessels = healthPrivateUserKey.getPublicKeyHash(l_eHealthHashAlg, false);
					}
				}
			}

			DisposeHealthModular();

			if (l_strhashWertDesOeffentlichenSchluessels.IsEmpty())
			{
				err = "Der Hashwert des Zertifikats von Id \"" + id + "\" konnte nicht ermittelt werden!";
			}

			return l_strhashWertDesOeffentlichenSchluessels;
		}

		/// <summary>
		/// Liefert die Seriennummer des Zertifikats aus dem Zertifikatsspeicher
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="id">Die ID im Zertifikatsspeicher</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>Die Seriennummer des Zertifikats</returns>
		public string ErmittleSerienNummerDesZertifikats(string zertifikatsVerzeichnis, string id, ICryptProtokollierung protokollierung, out string err)
		{
			// A null password skips the key import, so the serial can be read without the
			// password.
			if (!InitConnector(zertifikatsVerzeichnis, id, protokollierung, null, out err))
			{
				return string.Empty;
			}

			if (!InitialisiereHealthModularAdministrator(id, out err))
			{
				DisposeHealthModular();
				return string.Empty;
			}

			string l_strseriennummerDesZertifikats = string.Empty;

			// No break is used, so when several certificates carry the same alias, the serial of
			// the last one enumerated is returned. The lookup by serial in
			// SucheSeriennummerImZertifikatsSpeicher keeps the first match instead.
			foreach (HealthCertificate healthCertificate in healthAdministrator.CertificatesStore.getCertificatesFor((string)null))
			{
				if (healthCertificate != null && string.Equals(healthCertificate.Alias, id, StringComparison.OrdinalIgnoreCase))
				{
					l_strseriennummerDesZertifikats = healthCertificate.SerialNr;
				}
			}

			DisposeHealthModular();

			if (l_strseriennummerDesZertifikats.IsEmpty())
			{
				err = "Die Seriennummer des Zertifikats von Id \"" + id + "\" konnte nicht ermittelt werden!";
			}

			return l_strseriennummerDesZertifikats;
		}

		/// <summary>
		/// Liefert die Informationen zu einem Zertifikat bzgl. der Gültigkeit ermittelt aus dem Zertifikatsspeicher
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="id">Die ID im Zertifikatsspeicher</param>
		/// <param name="kennwort">Das verschlüsselte Kennwort des privaten Schlüssels</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>CertificateStatus mit gewünschter Information</returns>
		public CertificateStatus ErmittleZertifikatsStatus(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err)
		{
			if (!InitConnector(zertifikatsVerzeichnis, id, protokollierung, kennwort.Unverschluesselt, out err))
			{
				// CertificateStatusBeimImportDesPrivatenSchluessels is reset to Unbekannt only
				// when a key import starts. If InitConnector fails before that point, for example
				// on the directory or ID check, this returns whatever an earlier call on this
				// instance left behind.
				if (CertificateStatusBeimImportDesPrivatenSchluessels == CertificateStatus.Unbekannt)
				{
					return CertificateStatus.Unbekannt;
				}
				return CertificateStatusBeimImportDesPrivatenSchluessels;
			}

			if (!InitialisiereHealthModularAdministrator(id, out err))
			{
				DisposeHealthModular();
				return CertificateStatus.Unbekannt;
			}

			// Only the private key status is mapped. NoKey gives KeinPrivaterSchluessel, Imported
			// gives ZertifizierungsAntragNichtGestellt, WaitingForApproval gives
			// ZertifizierungsAntwortNichtEingelesen, Approved gives FertigKonfiguriert, and any
			// other value gives KeinPrivaterSchluessel.
			EnumHealthPrivateKeyStatus l_ePrivateKeyStatus = healthAdministrator.PrivateUserKeys.getPrivateKeyStatusFor(id);

			// The module is released before the mapping because the status is a plain enum value.
			DisposeHealthModular();

			CertificateStatus l_eCertificateStatusBeimImportDesPrivatenSchluessels;
			switch (l_ePrivateKeyStatus)
			{
				case EnumHealthPrivateKeyStatus.errPrivateKeyStatusNoKey:
					l_eCertificateStatusBeimImportDesPrivatenSchluessels = CertificateStatus.KeinPrivaterSchluessel;
					break;

				case EnumHealthPrivateKeyStatus.errPrivateKeyStatusImported:
					l_eCertificateStatusBeimImportDesPrivatenSchluessels = CertificateStatus.ZertifizierungsAntragNichtGestellt;
					break;

				case EnumHealthPrivateKeyStatus.errPrivateKeyStatusKeyWaitingForApproval:
					l_eCertificateStatusBeimImportDesPrivatenSchluessels = CertificateStatus.ZertifizierungsAntwortNichtEingelesen;
					break;

				case EnumHealthPrivateKeyStatus.errPrivateKeyStatusApproved:
					l_eCertificateStatusBeimImportDesPrivatenSchluessels = CertificateStatus.FertigKonfiguriert;
					break;

				default:
					l_eCertificateStatusBeimImportDesPrivatenSchluessels = CertificateStatus.KeinPrivaterSchluessel;
					break;
			}

			return l_eCertificateStatusBeimImportDesPrivatenSchluessels;
		}

		/// <summary>
		/// Daten werden verschlüsselt
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Verzeichnis mit den Zertifikaten</param>
		/// <param name="id">Der Bezeichner zum privaten Schlüssel.</param>
		/// <param name="kennwort">Kennwort des privaten Schlüssels </param>
		/// <param name="verfahrensPraefix">Verfahrens-Präfix</param>
		/// <param name="quellDatei">Datei, die verschlüsselt werden soll.</param>
		/// <param name="zielDatei">Datei, in die der verschlüsselte Inhalt geschrieben wird.</param>
		/// <param name="empfaenger">Empfängeridentifikation(IK für SGB V oder BsnrArztnummer für KV-Connect)</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="dataId">ID mit der gearbeitet werden soll. Kann auch leer sein wenn diese versorgt wurde.</param>
		/// <param name="err">Beschreibung der aufgetretenen Probleme, falls welche auftreten.</param>
		/// <returns>Falls das Ergebnis nicht positiv ist, wird detailierter beschreibungstext in err übergeben.</returns>
		public EncryptionResult VerschluesseleDatei(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ProcedurePrefix verfahrensPraefix,
			string quellDatei, string zielDatei, string empfaenger, ICryptProtokollierung protokollierung, string dataId, out string err)
		{
			string l_strquellVerzeichnis;
			string l_strzielVerzeichnis;
			bool l_blnzielVerzeichnisIstTemporaer;

			//// Prüfungen der Parameter.
			if (!VoraussetzungenFuerVerschluesselnErfuellt(zertifikatsVerzeichnis, id, kennwort, verfahrensPraefix, quellDatei, zielDatei, empfaenger, out l_strquellVerzeichnis, out l_strzielVerzeichnis, out l_blnzielVerzeichnisIstTemporaer, out err))
			{
				// Invalid parameters are rejected before any file is touched or backed up.
				return EncryptionResult.ParameterNichtGueltig;
			}

			// Certificate and algorithm checks run before any file is touched. Failures in the
			// recipient certificate checks return before the backup exists, so they need no
			// cleanup.
			var l_eInitResult = InitializeEncrypt(id, kennwort, zertifikatsVerzeichnis, quellDatei, protokollierung, empfaenger, l_strzielVerzeichnis, l_blnzielVerzeichnisIstTemporaer, out err);
			if (l_eInitResult != EncryptionResult.Ok)
			{
				return l_eInitResult;
			}

			if (!BenenneQuelldateiInStandardDateinamenUm(quellDatei, l_strquellVerzeichnis, out var l_strstandardDatei, out var l_strstandardName, out err))
			{
				// InitializeEncrypt already created the backup copy of the source, so the cleanup
				// can restore it. The standard path is passed so that a partly renamed file is
				// removed.
				DisposeHealthModular();
				VerschluesselnCleanup(quellDatei, l_strstandardDatei, GetZielVerzeichnis(l_blnzielVerzeichnisIstTemporaer, l_strzielVerzeichnis), err, out _);
				return EncryptionResult.ErrorOccurred;
			}

			HealthProcessingInfo healthProcessingInfo;

			//// Verschlüsseln des Quelldatei erstmal in den Speicher. Es wird der private Schlüssel des TrustCenters, DES und des Senders benutzt
			try
			{
				// The encryption reads the renamed standard file, not quellDatei, and writes
				// straight to zielDatei. An empty dataId is replaced by a fresh GUID.
				healthProcessingInfo = healthDataProcessor.encryptFile(id, empfaenger, dataId.IsEmpty() ? Helper.Helper.GetGuid() : dataId, l_strstandardDatei, zielDatei);
			}
			catch (Exception _ex)
			{
				err = string.Format("Das Verschlüsseln mit {0} ist nicht möglich! {1}", SchnittstellenName, _ex);
				VerschluesselnCleanup(quellDatei, string.Empty, GetZielVerzeichnis(l_blnzielVerzeichnisIstTemporaer, l_strzielVerzeichnis), err, out _);
				return EncryptionResult.ErrorOccurred;
			}

			// This must run before DisposeHealthModular because the default branch of
			// GetVerschluesselungsErgebnis calls healthConnector.getErrorText. After disposal that
			// field is null.
			var l_eResult = GetVerschluesselungsErgebnis(quellDatei, healthProcessingInfo, out err);

			DisposeHealthModular();

			if (l_eResult != EncryptionResult.Ok)
			{
				VerschluesselnCleanup(quellDatei, l_strstandardDatei, GetZielVerzeichnis(l_blnzielVerzeichnisIstTemporaer, l_strzielVerzeichnis), err, out _);
				return l_eResult;
			}

			// On success the temporary standard file is removed and the .AUF companion ends up
			// next to zielDatei.
			return ValidEncryptedFile(quellDatei, zielDatei, l_strstandardDatei, l_strstandardName, l_strzielVerzeichnis, l_blnzielVerzeichnisIstTemporaer, out err);
		}

		/// <summary>
		/// Prüft, ob eine verschlüsselte Datei gültig ist
		/// </summary>
		/// <param name="quellDatei">Die Quelldatei</param>
		/// <param name="zielDatei">Die Zieldatei</param>
		/// <param name="standardDateiPfad">Pfad inklusive des Dateinamens</param>
		/// <param name="standardDateiName">Der Dateiname</param>
		/// <param name="zielVerzeichnis">Das Zielverzeichnis</param>
		/// <param name="zielVerzeichnisIstTemporaer">Info, ob das Zielverzeichnis lokal ist</param>
		/// <param name="err">[out] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>Das Verschlüsselungsergebnis</returns>
		private EncryptionResult ValidEncryptedFile(string quellDatei, string zielDatei, string standardDateiPfad, string standardDateiName, string zielVerzeichnis, bool zielVerzeichnisIstTemporaer, out string err)
		{
			// The standard file was only the input for encryptFile, so it is deleted first.
			if (!Helper.Helper.LoescheDatei(standardDateiPfad, out err))
			{
				VerschluesselnCleanup(quellDatei, standardDateiPfad, GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out _);
				return EncryptionResult.ErrorOccurred;
			}

			// This moves the .AUF found under the standard name in the target directory to
			// zielDatei with .AUF appended, overwriting an existing one.
			if (!CryptHelper.VerschiebeDatei(Path.Combine(zielVerzeichnis, standardDateiName + ".AUF"), zielDatei + ".AUF", true, out err))
			{
				VerschluesselnCleanup(quellDatei, standardDateiPfad, GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out _);
				return EncryptionResult.ErrorOccurred;
			}

			// The .AUF just moved is deleted again. The companion file that zielDatei ends up with
			// comes from the next step.
			if (!Helper.Helper.LoescheDatei(zielDatei + ".AUF", out err))
			{
				VerschluesselnCleanup(quellDatei, standardDateiPfad, GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out _);
				return EncryptionResult.ErrorOccurred;
			}

			// After this step zielDatei with .AUF appended holds the .AUF that belonged to the
			// renamed source file.
			if (!CryptHelper.VerschiebeDatei(standardDateiPfad + ".AUF", zielDatei + ".AUF", true, out err))
			{
				VerschluesselnCleanup(quellDatei, standardDateiPfad, GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out _);
				return EncryptionResult.ErrorOccurred;
			}

			// This runs only for the temporary target directory that SetDestinationPath created. A
			// user-supplied target directory is never deleted here.
			if (!zielVerzeichnis.IsEmpty() & zielVerzeichnisIstTemporaer && Directory.Exists(zielVerzeichnis))
			{
				Helper.Helper.DeleteDirectory(zielVerzeichnis, true, out _);
			}

			return EncryptionResult.Ok;
		}

		/// <summary>
		/// Liefert das Zielverzeichnis
		/// </summary>
		/// <param name="zielVerzeichnisIstTemporaer">Das Zielverzeichnis ist lokal</param>
		/// <param name="zielVerzeichnis">Das Zielverzeichnis</param>
		/// <returns>Das Zielverzeichnis</returns>
		private string GetZielVerzeichnis(bool zielVerzeichnisIstTemporaer, string zielVerzeichnis)
		{
			// Returning an empty string for a non-temporary directory stops VerschluesselnCleanup
			// from recursively deleting the user's real target directory.
			if (!zielVerzeichnisIstTemporaer)
			{
				return string.Empty;
			}

			return zielVerzeichnis;
		}

		/// <summary>
		/// Initialisiert die Verschlüsselung
		/// </summary>
		/// <param name="id">Der Bezeichner zum privaten Schlüssel.</param>
		/// <param name="kennwort">Das Kennwort zum privatenm Schlüssel.</param>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="quellDatei">Datei, die verschlüsselt werden soll.</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="empfaenger">Empfängeridentifikation(IK für SGB V oder BsnrArztnummer für KV-Connect)</param>
		/// <param name="zielVerzeichnis">Das Zielverzeichnis</param>
		/// <param name="zielVerzeichnisIstTemporaer">Das Zielverzeichnis ist lokal</param>
		/// <param name="err">[out] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>Erfolgreich = Die Initialisierung war erfolgreich, sonst das Ergebnis der fehlgeschlagenen Initialisierung</returns>
		private EncryptionResult InitializeEncrypt(string id, VerschlWort kennwort, string zertifikatsVerzeichnis, string quellDatei, ICryptProtokollierung protokollierung, string empfaenger, string zielVerzeichnis, bool zielVerzeichnisIstTemporaer, out string err)
		{
			err = string.Empty;

			string l_strquellDateiName;
			try
			{
				l_strquellDateiName = Path.GetFileName(quellDatei);
			}
			catch
			{
				l_strquellDateiName = quellDatei;
			}

			//// Prüfe, ob der Empfänger ein gültiges Zertifikat im Zertifikatsspeicher gespeichert hat.
			var l_lstzertifikatsDetails = LeseZertifikatsInformationen(zertifikatsVerzeichnis, protokollierung, empfaenger, out err);

			// An error while reading the store stops the encryption before the source is backed
			// up.
			if (!err.IsEmpty())
			{
				return EncryptionResult.ErrorOccurred;
			}

			// When the store is empty, GetCertificatesFromCertStor either returns no entry
			// matching the recipient, which leads to this branch, or sets err, which leads to the
			// branch above.
			if (l_lstzertifikatsDetails.Count == 0)
			{
				err = "Die Datei \"" + l_strquellDateiName + "\" kann nicht verschlüsselt werden, da der Empfänger \"" + empfaenger + "\" über kein Zertifikat verfügt!";
				return EncryptionResult.RecipientHasNoKey;
			}

			// The comparison with a nullable GueltigBis is false when the date is null, so a
			// certificate whose end date could not be parsed never counts as valid. Example: one
			// certificate with end date null and one that ended yesterday give ZertifikatFehlt.
			if (!l_lstzertifikatsDetails.Any(zertifikat => zertifikat.GueltigBis >= DateTime.Now))
			{
				err = "Die Datei \"" + l_strquellDateiName + "\" kann nicht verschlüsselt werden, da der Empfänger \"" + empfaenger + "\" über kein gültiges Zertifikat verfügt!";
				return EncryptionResult.RecipientHasNoValidKey;
			}

			if (!CryptHelper.ErstelleSicherungsKopie(quellDatei, out err))
			{
				VerschluesselnCleanup(quellDatei, string.Empty, GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out _);
				return EncryptionResult.ErrorOccurred;
			}

			// This lookup sets up and disposes its own connector and also imports the private key,
			// so the connector has to be set up again below.
			var l_eSignaturalgorithmus = ErmittleSignaturAlgorithmusDesZertifikats(zertifikatsVerzeichnis, id, kennwort, protokollierung, out err);

			// Only the three algorithms listed are accepted for encryption. Unbekannt, keiner, or
			// any error from the lookup ends the encryption and restores the source from its
			// backup.
			if ((l_eSignaturalgorithmus != SignatureAlgorithm.Sha1 && l_eSignaturalgorithmus != SignatureAlgorithm.Sha256 && l_eSignaturalgorithmus != SignatureAlgorithm.RSASSA_PSS) || !err.IsEmpty())
			{
				VerschluesselnCleanup(quellDatei, string.Empty, GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out _);
				return EncryptionResult.ErrorOccurred;
			}

			if (!InitConnector(zertifikatsVerzeichnis, id, protokollierung, kennwort.Unverschluesselt, out err))
			{
				// InitConnector imports the private key again through an administrator, which is
				// why the data processor is created only after it.
				VerschluesselnCleanup(quellDatei, string.Empty, GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out _);
				return EncryptionResult.ErrorOccurred;
			}

			if (!InitialisiereHealthModularDataProcessor(id, out err))
			{
				// The data processor is created last because creating an administrator would
				// discard it.
				DisposeHealthModular();
				VerschluesselnCleanup(quellDatei, string.Empty, GetZielVerzeichnis(zielVerzeichnisIstTemporaer, zielVerzeichnis), err, out _);
				return EncryptionResult.ErrorOccurred;
			}

			return EncryptionResult.Ok;
		}

		/// <summary>
		/// Prüft, ob die Parameter für das Verschlüsseln gültig sind
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="id">Die Id im Zertifikatsverzeichnis</param>
		/// <param name="kennwort">Das Kennwort des privaten Schlüssels</param>
		/// <param name="verfahrensPraefix">Verfahrens-Präfix</param>
		/// <param name="quellDatei">Die zu entschlüsselnde Datei</param>
		/// <param name="zielDatei">Die Zieldatei</param>
		/// <param name="empfaenger"> Empfängeridentifikation(IK für SGB V oder BsnrArztnummer für KV-Connect)</param>
		/// <param name="quellVerzeichnis">Das Quellverzeichnis der zu entschlüsselnden Daten</param>
		/// <param name="zielVerzeichnis">Das Zielverzeichnis der entschlüsselten Daten</param>
		/// <param name="zielVerzeichnisIstTemporaer">Das Zielverzeichnis der entschlüsselten Daten ist ein lokales Verzeichnis</param>
		/// <param name="err">Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = Parameter sind gültig, false = sonst</returns>
		private static bool VoraussetzungenFuerVerschluesselnErfuellt(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ProcedurePrefix verfahrensPraefix, string quellDatei, string zielDatei, string empfaenger, out string quellVerzeichnis, out string zielVerzeichnis, out bool zielVerzeichnisIstTemporaer, out string err)
		{
			quellVerzeichnis = string.Empty;
			zielVerzeichnis = string.Empty;
			zielVerzeichnisIstTemporaer = false;

			//// Prüfung des Zertifikatsverzeichnisses.
			if (!Directory.Exists(zertifikatsVerzeichnis))
			{
				err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
				return false;
			}

			//// Id auf Zeichenlänge prüfen
			if (!IsIdValid(id, out err))
			{
				return false;
			}

			//// Prüfung des Kennworts
			if (kennwort.Unverschluesselt.IsEmpty())
			{
				err = "Das Kennwort wurde nicht angegeben!";
				return false;
			}

			//// Prüfung des Verfahrensprefix
			if (verfahrensPraefix == ProcedurePrefix.Unbekannt)
			{
				// ProcedurePrefix.Unknown is the only prefix rejected here. Encryption does not
				// restrict the prefix to BN or IK.
				err = "Das Präfix des Verfahrens wurde nicht angegeben!";
				return false;
			}

			//// Prüfung des Quelldatei
			if (!IsSourceFileValid(quellDatei, out err))
			{
				return false;
			}

			//// Prüfung des Zieldatei
			if (zielDatei.IsEmpty())
			{
				err = "Die Zieldatei wurde nicht angegeben!";
				return false;
			}

			// Helper.Helper.PathValid decides whether the name and directory access are
			// acceptable. An empty name is caught by the check before this one.
			if (!Helper.Helper.PathValid(zielDatei))
			{
				err = "Die Zieldatei \"" + zielDatei + "\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!";
				return false;
			}

			//// Prüfung des Empfänger
			if (empfaenger.IsEmpty())
			{
				err = "Der Empfänger wurde nicht angegeben!";
				return false;
			}

			//// Prüfung der Pfade
			if (!SetDestinationPath(quellDatei, zielDatei, out quellVerzeichnis, out zielVerzeichnis, out zielVerzeichnisIstTemporaer, out err))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Prüft, ob die Verzeichnisse für das Verschlüsseln zulässig sind
		/// </summary>
		/// <param name="quellDatei">Die Quelldatei</param>
		/// <param name="zielDatei">Die Zieldatei</param>
		/// <param name="quellVerzeichnis">Das Quellverzeichnis</param>
		/// <param name="zielVerzeichnis">Das Zielverzeichnis</param>
		/// <param name="zielVerzeichnisIstTemporaer">Das Zielverzeichnis ist lokal</param>
		/// <param name="err">[out] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>True = die Verzeichnisse sind gültig, false sonst</returns>
		private static bool SetDestinationPath(string quellDatei, string zielDatei, out string quellVerzeichnis, out string zielVerzeichnis, out bool zielVerzeichnisIstTemporaer, out string err)
		{
			zielVerzeichnis = string.Empty;
			zielVerzeichnisIstTemporaer = false;

			//// Quellverzeichnis bzw. Verzeichnis der Quelldatei.
			if (!Helper.Helper.GetDirecoryName(quellDatei, out quellVerzeichnis, out err))
			{
				return false;
			}

			//// Zielverzeichnis bzw. Verzeichnis der Zieldatei.
			try
			{
				zielVerzeichnis = Path.GetDirectoryName(zielDatei);
			}
			catch (Exception ex)
			{
				err = string.Format("Die Verzeichnisinformationen zu dem Pfad \"{0}\" können nicht ermittelt werden! {1}", zielDatei, ex);
				return false;
			}

			if (zielVerzeichnis.IsEmpty())
			{
				err = "Die Verzeichnisinformationen zu dem Pfad \"" + zielDatei + "\" können nicht ermittelt werden!";
				return false;
			}

			//// Prüfung, ob die angegebenen Pfade identisch sind.
			if (Helper.Helper.VerzeichnisPfadeIdentisch(quellVerzeichnis, zielVerzeichnis, out err))
			{
				// A true result together with a non-empty err means the comparison itself failed,
				// which is treated as an error.
				if (!err.IsEmpty())
				{
					return false;
				}

				//// Prüfung, ob die Pfade wirklich identisch wären, bzw. nur fast identisch sind.
				if (string.Equals(Path.GetFileName(quellDatei), Path.GetFileName(zielDatei), StringComparison.OrdinalIgnoreCase))
				{
					// This branch is taken only when source and target share the same directory
					// and the same file name, ignoring case. The same directory with different
					// names keeps the real target directory.
					try
					{
						// Only the recorded target directory becomes a new temporary one;
						// zielDatei itself stays unchanged. Example: encrypting C:\a\x.dat to
						// C:\a\x.dat keeps that target file but flags a temporary directory, which
						// ValidEncryptedFile and the cleanup later delete.
						zielVerzeichnis = Path.Combine(Helper.Helper.GetTempPathDir(), Helper.Helper.GetRandomTempFileName());
						zielVerzeichnisIstTemporaer = true;
					}
					catch (Exception ex)
					{
						err = string.Format("Das temporäre Zielverzeichnis kann nicht ermittelt werden! {0}", ex);
						return false;
					}
				}
			}

			// A missing target directory is created during parameter checking, before any
			// encryption, so a later failure can leave an empty directory behind.
			if (!Directory.Exists(zielVerzeichnis) && !Helper.Helper.CreateDirectory(zielVerzeichnis, out err))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Prüft, ob die Quelldatei gültig ist
		/// </summary>
		/// <param name="quellDatei">Die Quelldatei</param>
		/// <param name="err">[out] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>True = Quelldatei ist gültig, false sonst</returns>
		private static bool IsSourceFileValid(string quellDatei, out string err)
		{
			err = string.Empty;

			//// Prüfung, ob Quelldatei vorhanden.
			if (!File.Exists(quellDatei))
			{
				err = "Die Datei \"" + quellDatei + "\" ist nicht vorhanden!";
				return false;
			}

			//// Test, ob die Datei nicht schreibgeschützt ist
			try
			{
				FileInfo l_dateiInfo = new FileInfo(quellDatei);

				// The source is renamed and later restored from its backup, so a read-only source
				// is rejected before any file is touched.
				if ((l_dateiInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					err = "Der Schreibschutz der Datei \"" + quellDatei + "\" muss entfernt werden!";
					return false;
				}
			}
			catch (Exception ex)
			{
				err = string.Format("Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", quellDatei, ex);
				return false;
			}

			//// Test, ob die Automatikdatei nicht schreibgeschützt ist
			if (File.Exists(quellDatei + ".AUF"))
			{
				try
				{
					// The .AUF companion is renamed together with the source, so it is checked in
					// the same way when it exists.
					FileInfo l_dateiInfo = new FileInfo(quellDatei + ".AUF");

					if ((l_dateiInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						err = "Der Schreibschutz der Datei \"" + quellDatei + ".AUF\" muss entfernt werden!";
						return false;
					}
				}
				catch (Exception ex)
				{
					err = string.Format("Die Dateiinformation der Datei \"{0}.AUF\" kann nicht ermittelt werden! {1}", quellDatei, ex);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Die Quelldatei wird in einen eindeutigen Dateinamen benannt, da crypt Probleme bei langen und umläutbehafteten Dateinamen haben.
		/// </summary>
		/// <param name="quellDatei">der zu verschlüsselnden Datei.</param>
		/// <param name="quellVerzeichnis">Das Verzeichnis der Quelldatei.</param>
		/// <param name="standardDateiPfad">[out] der standardisierte Dateipfad, falls kein Fehler aufgetreten ist, sonst string.Empty</param>
		/// <param name="standardDateiName">[out] der standardisierte Dateiname, falls kein Fehler aufgetreten ist, sonst string.Empty</param>
		/// <param name="err">[out] Beschreibung des aufgetretenen Fehlers, ansonsten string.empty</param>
		/// <returns>true = Umbenennung erfolgreich, false sonst</returns>
		private static bool BenenneQuelldateiInStandardDateinamenUm(string quellDatei, string quellVerzeichnis, out string standardDateiPfad, out string standardDateiName, out string err)
		{
			err = string.Empty;

			//// temporärer Dateiname
			int l_intnummer = 0;
			// The source is renamed to a short name in its own directory; the summary of
			// BenenneQuelldateiInStandardDateinamenUm gives the reason as long file names and
			// umlauts. The loop takes the first free name. Example: if XXXX0001 and XXXX0002
			// exist, XXXX0003 is used.
			do
			{
				l_intnummer++;
				standardDateiName = string.Format("XXXX0{0:000}", l_intnummer);
				standardDateiPfad = Path.Combine(quellVerzeichnis, standardDateiName);
				// Names XXXX0001 to XXXX0999 are tried. The counter reaches 1000 only when all of
				// those exist, and then the method fails without trying XXXX01000.
				if (l_intnummer > 999)
				{
					err = "Der standardisierte Dateinamen kann nicht ermittelt werden!";
					return false;
				}
			} while (File.Exists(standardDateiPfad));

			//// Quelldatei in standardDateiPfad umbenennen.
			try
			{
				// File.Move in .NET Framework throws if the target exists. The loop above has just
				// checked that the chosen name is free.
				File.Move(quellDatei, standardDateiPfad);
			}
			catch (Exception ex)
			{
				err = string.Format("Die Datei \"{0}\" kann nicht in \"{1}\" umbenannt werden! {2}", quellDatei, standardDateiPfad, ex);
				return false;
			}

			//// Falls Automatikdatei vorhanden, Quelldatei umbenennen.
			if (File.Exists(quellDatei + ".AUF"))
			{
				try
				{
					// The .AUF companion follows the source to the new name. If this move fails,
					// the source has already been renamed; the caller's VerschluesselnCleanup
					// restores the source from the backup copy and deletes the standard file.
					File.Move(quellDatei + ".AUF", standardDateiPfad + ".AUF");
				}
				catch (Exception ex)
				{
					err = string.Format("Die Datei \"{0}.AUF\" kann nicht in \"{1}.AUF\" umbenannt werden! {2}", quellDatei, standardDateiPfad, ex);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Liefert das Verschlüsselungsergebnis
		/// </summary>
		/// <param name="datei">Der Speicherort der Datei</param>
		/// <param name="ergebnis">Die von healthModular gelieferten Ergebnisinformationen</param>
		/// <param name="err">Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>Das Verschlüsselungsergebnis</returns>
		private EncryptionResult GetVerschluesselungsErgebnis(string datei, HealthProcessingInfo ergebnis, out string err)
		{
			// The file name is used only for messages. If the path cannot be parsed, the full
			// string is shown instead.
			err = string.Empty;

			string l_strdateiname;
			try
			{
				l_strdateiname = Path.GetFileName(datei);
			}
			catch
			{
				l_strdateiname = datei;
			}

			EnumHealthConnectorErrors l_errVerschluesselungsErgebnis;
			try
			{
				// A null ergebnis makes this throw a NullReferenceException, which the catch below
				// turns into a failed encryption. The decryption path checks for null explicitly
				// instead.
				l_errVerschluesselungsErgebnis = ergebnis.getResult();
			}
			catch (Exception ex)
			{
				err = string.Format("Die Datei \"{0}\" kann nicht verschlüsselt werden! {1} ", l_strdateiname, ex);
				return EncryptionResult.ErrorOccurred;
			}

			if (l_errVerschluesselungsErgebnis == EnumHealthConnectorErrors.errSuccess)
			{
				return EncryptionResult.Ok;
			}

			switch (l_errVerschluesselungsErgebnis)
			{
				// Certificate-not-found and unverified recipient signature map to ZertifikatFehlt.
				// Every other failure code maps to GescheitertBeiAbarbeitungAusgehenderNachricht.
				case EnumHealthConnectorErrors.errEncryptGeneralError:
					err = string.Format("Die Datei \"{0}\" kann nicht verschlüsselt werden (Fehlercode {1})!", l_strdateiname, l_errVerschluesselungsErgebnis);
					return EncryptionResult.ErrorOccurred;

				case EnumHealthConnectorErrors.errEncryptCertificateNotFound:
					err = string.Format("Die Datei \"{0}\" kann nicht verschlüsselt werden (Fehlercode {1}), da der Empfänger unbekannt ist!", l_strdateiname, l_errVerschluesselungsErgebnis);
					return EncryptionResult.RecipientHasNoKey;

				case EnumHealthConnectorErrors.errEncryptWrongCipherKeys:
					err = string.Format("Die Datei \"{0}\" kann nicht verschlüsselt werden (Fehlercode {1}), da der Absender unbekannt ist!", l_strdateiname, l_errVerschluesselungsErgebnis);
					return EncryptionResult.ErrorOccurred;

				case EnumHealthConnectorErrors.errEncryptReceiverSignatureNotVerified:
					err = string.Format("Die Datei \"{0}\" kann nicht verschlüsselt werden (Fehlercode {1}), da für den Empfänger kein gültiges Zertifikat gefunden wurde!", l_strdateiname, l_errVerschluesselungsErgebnis);
					return EncryptionResult.RecipientHasNoValidKey;

				case EnumHealthConnectorErrors.errEncryptSenderSignatureNotVerified:
					err = string.Format("Die Datei \"{0}\" kann nicht verschlüsselt werden (Fehlercode {1}), da für den Absender kein gültiges Zertifikat gefunden wurde!", l_strdateiname, l_errVerschluesselungsErgebnis);
					return EncryptionResult.ErrorOccurred;

				default:
					err = "Die Datei \"" + l_strdateiname + "\" kann nicht verschlüsselt werden! " + healthConnector.getErrorText(l_errVerschluesselungsErgebnis) + " ";
					return EncryptionResult.ErrorOccurred;
			}
		}

		/// <summary>
		/// Aufräumen bei Verschlüsslung
		/// </summary>
		/// <param name="quellDatei">Die Quelldatei</param>
		/// <param name="standardDatei">Die Standarddatei</param>
		/// <param name="zielVerzeichnis">Das Zielverzeichnis</param>
		/// <param name="err">[in] Beschreibung des aufgetretenen Fehlers</param>
		/// <param name="cleanUpErr">[out] Beschreibung des aufgetretenen Fehlers</param>
		private void VerschluesselnCleanup(string quellDatei, string standardDatei, string zielVerzeichnis, string err, out string cleanUpErr)
		{
			// The backup is restored first. If that fails, the method returns at once and leaves
			// the standard file, its .AUF and the temporary directory in place, so nothing else is
			// removed while the original source may still be missing.
			if (!CryptHelper.SicherungsKopieWiederherstellen(quellDatei, out cleanUpErr))
			{
				cleanUpErr = err + " " + cleanUpErr;
				return;
			}

			// The backup copy is only removed after a successful restore.
			_ = CryptHelper.LoescheSicherungsKopie(quellDatei, out _);

			if (!standardDatei.IsEmpty() && File.Exists(standardDatei))
			{
				try
				{
					File.Delete(standardDatei);
				}
				catch
				{
				}
			}

			if (!standardDatei.IsEmpty() && File.Exists(standardDatei + ".AUF"))
			{
				try
				{
					File.Delete(standardDatei + ".AUF");
				}
				catch
				{
				}
			}

			// zielVerzeichnis is only non-empty for a temporary directory, because callers pass it
			// through GetZielVerzeichnis.
			if (!zielVerzeichnis.IsEmpty() && Directory.Exists(zielVerzeichnis))
			{
				Helper.Helper.DeleteDirectory(zielVerzeichnis, true, out _);
			}

			cleanUpErr = err;
		}

		/// <summary>
		/// Prüft die Zertifikatsdatei und importiert diese in den Zertifikatsspeicher
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis, in dem sich alle Zertifikate befinden</param>
		/// <param name="id">Die ID im Zertifikatsspeicher</param>
		/// <param name="kennwort">Das verschlüsselte Kennwort des privaten Schlüssels</param>
		/// <param name="zertfikatsDatei">Datei mit Zertifikat zum Importieren</param>
		/// <param name="verfahrensPraefix">Verfahrens-Präfix</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="validateCertificateIssuer">Prüft auf ein Zertifikat</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>UpdateCertificateStoreResult mit Ergebnis</returns>
		public UpdateCertificateStoreResult AktualisiereUndInitialisiereZertifikatsSpeicher(string zertifikatsVerzeichnis, string id, VerschlWort kennwort,
			string zertfikatsDatei, ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, bool validateCertificateIssuer, out string err)
		{
			// Passing true empties the certificate directory before the new list is imported.
			// AktualisiereZertifikatsSpeicher passes false and adds to the existing store.
			return ZertifikatsSpeicherAktualisieren(zertifikatsVerzeichnis, id, kennwort, zertfikatsDatei, verfahrensPraefix, protokollierung, true, validateCertificateIssuer, out err);
		}

		/// <summary>
		/// Prüft die Zertifikatsdatei und importiert diese in den Zertifikatsspeicher
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis, in dem sich alle Zertifikate befinden</param>
		/// <param name="id">Die ID im Zertifikatsspeicher</param>
		/// <param name="kennwort">Das verschlüsselte Kennwort des privaten Schlüssels</param>
		/// <param name="zertfikatsDatei">Datei mit Zertifikat zum Importieren</param>
		/// <param name="verfahrensPraefix">Verfahrens-Präfix</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="validateCertificateIssuer">Prüft auf ein Zertifikat</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>UpdateCertificateStoreResult mit Ergebnis</returns>
		public UpdateCertificateStoreResult AktualisiereZertifikatsSpeicher(string zertifikatsVerzeichnis, string id, VerschlWort kennwort,
			string zertfikatsDatei, ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, bool validateCertificateIssuer, out string err)
		{
			return ZertifikatsSpeicherAktualisieren(zertifikatsVerzeichnis, id, kennwort, zertfikatsDatei, verfahrensPraefix, protokollierung, false, validateCertificateIssuer, out err);
		}

		/// <summary>
		/// Prüft die Zertifikatsdatei und aktualisiert damit den Zertifikatsspeicher
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">The zertifikats verzeichnis.</param>
		/// <param name="id">The identifier.</param>
		/// <param name="kennwort">The kennwort.</param>
		/// <param name="zertfikatsDatei">The zertfikats datei.</param>
		/// <param name="verfahrensPraefix">The verfahrens praefix.</param>
		/// <param name="protokollierung">The protokollierung.</param>
		/// <param name="initialisiereZertifikatsSpeicher">if set to <c>true</c> [initialisiere zertifikats speicher].</param>
		/// <param name="validateCertificateIssuer">if set to <c>true</c> [validate certificate issuer].</param>
		/// <param name="err">The err.</param>
		/// <returns>UpdateCertificateStoreResult.</returns>
		private UpdateCertificateStoreResult ZertifikatsSpeicherAktualisieren(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertfikatsDatei, ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, bool initialisiereZertifikatsSpeicher, bool validateCertificateIssuer, out string err)
		{
			if (!Directory.Exists(zertifikatsVerzeichnis))
			{
				err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
				return UpdateCertificateStoreResult.ParameterNichtGueltig;
			}

			if (!File.Exists(zertfikatsDatei))
			{
				err = "Die Datei \"" + zertfikatsDatei + "\" mit den Zertifikaten existiert nicht!";
				// A missing certificate file returns the same code as a missing directory, and
				// only err tells them apart.
				return UpdateCertificateStoreResult.ParameterNichtGueltig;
			}

			var l_sigSignaturAlgorithmusZugelassen = ErmittleSignaturAlgorithmusDesZertifikats(zertifikatsVerzeichnis, id, kennwort, protokollierung, out err);

			// The allowed algorithm comes from the caller's own private key.
			// ZertifikatsdateiZulaessig checks the certificate file against it, and this step runs
			// before any backup is taken.
			if (l_sigSignaturAlgorithmusZugelassen == SignatureAlgorithm.Unbekannt || !err.IsEmpty())
			{
				return UpdateCertificateStoreResult.SignaturAlgorithmusNichtZulaessig;
			}

			var l_ergUpdateCertificateStoreResult = ZertifikatsdateiZulaessig(zertfikatsDatei, verfahrensPraefix, l_sigSignaturAlgorithmusZugelassen, validateCertificateIssuer, out err);
			if (l_ergUpdateCertificateStoreResult != UpdateCertificateStoreResult.Ok)
			{
				return l_ergUpdateCertificateStoreResult;
			}

			// Everything after this point can change the store, so each failure below restores
			// this backup.
			if (!CryptHelper.ErstelleSicherungsKopieDesZertifikats(zertifikatsVerzeichnis, out var l_strsicherungsKopieVerzeichnisName, out err))
			{
				// This discards whatever the failed backup attempt left behind.
				Helper.Helper.DeleteDirectory(l_strsicherungsKopieVerzeichnisName, true);
				return UpdateCertificateStoreResult.FehlerAufgetreten;
			}

			//// alle Zertifikate löschen.
			if (initialisiereZertifikatsSpeicher && !CryptHelper.InitialisiereZertifikatsverzeichnis(zertifikatsVerzeichnis, out err))
			{
				// The restore call overwrites err, so the original message is kept first. The
				// restore's own message is appended only if the restore fails.
				var l_stralterErrorText = err;

				err = !CryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, l_strsicherungsKopieVerzeichnisName, out err) ? l_stralterErrorText + " " + err : l_stralterErrorText;

				return UpdateCertificateStoreResult.FehlerAufgetreten;
			}

			//// Initialisiere fideaAS-Health-Konnektor
			if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
			{
				DisposeHealthModular();
				var l_stralterErrorText = err;
				err = !CryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, l_strsicherungsKopieVerzeichnisName, out err) ? l_stralterErrorText + " " + err : l_stralterErrorText;
				return UpdateCertificateStoreResult.FehlerAufgetreten;
			}

			if (!InitialisiereHealthModularAdministrator(id, out err))
			{
				DisposeHealthModular();
				var l_stralterErrorText = err;
				err = !CryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, l_strsicherungsKopieVerzeichnisName, out err) ? l_stralterErrorText + " " + err : l_stralterErrorText;
				return UpdateCertificateStoreResult.FehlerAufgetreten;
			}

			// When initialisiereZertifikatsSpeicher is true, the store was emptied just before
			// this. If this import fails, only the backup brings the old certificates back.
			var l_errerrorCode = healthAdministrator.CertificatesStore.addCertificatesList(zertfikatsDatei);
			if (l_errerrorCode != EnumHealthConnectorErrors.errSuccess)
			{
				// The message is built before DisposeHealthModular because getErrorText needs the
				// connector, which the next line releases.
				err = "Die Datei \"" + zertfikatsDatei + "\" mit den Zertifikaten kann nicht eingelesen werden! " + healthConnector.getErrorText(l_errerrorCode);
				DisposeHealthModular();
				var l_stralterErrorText = err;
				err = !CryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, l_strsicherungsKopieVerzeichnisName, out err) ? l_stralterErrorText + " " + err : l_stralterErrorText;
				return UpdateCertificateStoreResult.FehlerAufgetreten;
			}

			//// Importiere privaten Schlüssel und erzeuge Kennwortdatei. Kennwort muss nur beim Entschlüsseln vorhanden sein
			if (!ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort.Unverschluesselt, out err))
			{
				// A failed key import rolls the store back only when validateCertificateIssuer is
				// true. Otherwise the new certificate list stays and the method still reports Ok.
				if (validateCertificateIssuer)
				{
					DisposeHealthModular();
					var l_stralterErrorText = err;
					err = !CryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, l_strsicherungsKopieVerzeichnisName, out err) ? l_stralterErrorText + " " + err : l_stralterErrorText;
					return UpdateCertificateStoreResult.FehlerAufgetreten;
				}
			}

			DisposeHealthModular();

			// The backup is removed only after everything succeeded.
			Helper.Helper.DeleteDirectory(l_strsicherungsKopieVerzeichnisName, true);

			return UpdateCertificateStoreResult.Ok;
		}

		/// <summary>
		/// Prüft das Zertifikat und importiert dieses in den Zertifikatsspeicher
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis, in dem sich alle Zertifikate befinden</param>
		/// <param name="id">Die ID im Zertifikatsspeicher</param>
		/// <param name="kennwort">Das verschlüsselte Kennwort des privaten Schlüssels</param>
		/// <param name="zertfikatsDatei">Datei mit Zertifikat zum Importieren</param>
		/// <param name="verfahrensPraefix">Verfahrens-Präfix</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="validateCertificateIssuer">if set to <c>true</c> [validate certificate issuer].</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>UpdateCertificateStoreResult mit Ergebnis</returns>
		public UpdateCertificateStoreResult ZertifikatHinzufuegen(string zertifikatsVerzeichnis, string id, VerschlWort kennwort,
			string zertfikatsDatei, ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, bool validateCertificateIssuer, out string err)
		{
			if (!Directory.Exists(zertifikatsVerzeichnis))
			{
				err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
				return UpdateCertificateStoreResult.ParameterNichtGueltig;
			}

			if (!File.Exists(zertfikatsDatei))
			{
				err = "Die Datei \"" + zertfikatsDatei + "\" mit dem Zertifikat existiert nicht!";
				return UpdateCertificateStoreResult.ParameterNichtGueltig;
			}

			//// Übernimmt die Signaturalgorithmen des Zertifikats als zulässig
			var l_sigSignaturAlgorithmusZugelassen = ErmittleSignaturAlgorithmusDesZertifikats(zertifikatsVerzeichnis, id, kennwort, protokollierung, out err);

			if (l_sigSignaturAlgorithmusZugelassen == SignatureAlgorithm.Unbekannt || !err.IsEmpty())
			{
				return UpdateCertificateStoreResult.SignaturAlgorithmusNichtZulaessig;
			}

			//// Prüfe das Zertifikat, ob alles valide ist und mit den Präfix stimmt
			var l_ergUpdateCertificateStoreResult = ZertifikatsdateiZulaessig(zertfikatsDatei, verfahrensPraefix, l_sigSignaturAlgorithmusZugelassen, validateCertificateIssuer, out err);
			if (l_ergUpdateCertificateStoreResult != UpdateCertificateStoreResult.Ok)
			{
				return l_ergUpdateCertificateStoreResult;
			}

			if (!CryptHelper.ErstelleSicherungsKopieDesZertifikats(zertifikatsVerzeichnis, out var l_strsicherungsKopieVerzeichnisName, out err))
			{
				Helper.Helper.DeleteDirectory(l_strsicherungsKopieVerzeichnisName, true);
				return UpdateCertificateStoreResult.FehlerAufgetreten;
			}

			//// Initialisiere fideaAS-Health-Konnektor
			if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
			{
				DisposeHealthModular();
				var l_stralterErrorText = err;
				err = !CryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, l_strsicherungsKopieVerzeichnisName, out err) ? l_stralterErrorText + " " + err : l_stralterErrorText;
				return UpdateCertificateStoreResult.FehlerAufgetreten;
			}

			if (!InitialisiereHealthModularAdministrator(id, out err))
			{
				DisposeHealthModular();
				var l_stralterErrorText = err;
				err = !CryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, l_strsicherungsKopieVerzeichnisName, out err) ? l_stralterErrorText + " " + err : l_stralterErrorText;
				return UpdateCertificateStoreResult.FehlerAufgetreten;
			}

			//// Das Zertifikat wird in den Zertifikatsspeicher importiert
			var l_errerrorCode = healthAdministrator.CertificatesStore.addCertificate(zertfikatsDatei);
			if (l_errerrorCode != EnumHealthConnectorErrors.errSuccess)
			{
				err = "Die Datei \"" + zertfikatsDatei + "\" mit dem Zertifikat kann nicht eingelesen werden! " + healthConnector.getErrorText(l_errerrorCode);
				DisposeHealthModular();
				var l_stralterErrorText = err;
				err = !CryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, l_strsicherungsKopieVerzeichnisName, out err) ? l_stralterErrorText + " " + err : l_stralterErrorText;
				return UpdateCertificateStoreResult.FehlerAufgetreten;
			}

			//// Importiere privaten Schlüssel und erzeuge Kennwortdatei. Kennwort muss nur beim Entschlüsseln vorhanden sein
			if (!ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort.Unverschluesselt, out err))
			{
				// Here a failed key import always restores the backup, regardless of
				// validateCertificateIssuer.
				DisposeHealthModular();
				var l_stralterErrorText = err;
				err = !CryptHelper.StelleSicherungskopieDesZertifikatsWiederHer(zertifikatsVerzeichnis, l_strsicherungsKopieVerzeichnisName, out err) ? l_stralterErrorText + " " + err : l_stralterErrorText;
				return UpdateCertificateStoreResult.FehlerAufgetreten;
			}

			DisposeHealthModular();

			Helper.Helper.DeleteDirectory(l_strsicherungsKopieVerzeichnisName, true);

			return UpdateCertificateStoreResult.Ok;
		}

		/// <summary>
		/// Prüft die Zertifikatsdatei und importiert diese in den Zertifikatsspeicher
		/// </summary>
		/// <param name="zertfikatsDatei">Datei mit dem Zertifikat</param>
		/// <param name="verfahrensPraefix">Verfahrens-Präfix</param>
		/// <param name="signaturAlgorithmusZugelassen">Der zulässige Signaturalgorithmus des Zertifikats</param>
		/// <param name="validateCertificateIssuer">Prüft die Issuer des Zertifikates</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>Ergebnis der Prüfung der Zertifikatsdatei</returns>
		public UpdateCertificateStoreResult ZertifikatsdateiZulaessig(string zertfikatsDatei, ProcedurePrefix verfahrensPraefix, SignatureAlgorithm signaturAlgorithmusZugelassen, bool validateCertificateIssuer, out string err)
		{
			///// Prüfe das Zertifikat, ob alles valide ist und mit den Präfix stimmt
			return CryptHelper.ZertifikatsdateiZulaessig(zertfikatsDatei, verfahrensPraefix, signaturAlgorithmusZugelassen, validateCertificateIssuer, out err) ? UpdateCertificateStoreResult.Ok : UpdateCertificateStoreResult.NichtZulaessig;
		}

		/// <summary>
		/// Liefert den Signaturalgorithmus des Zertifikats
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="id">Der Bezeichner des privaten Schlüssels</param>
		/// <param name="kennwort">Das Kennwort des privaten Schlüssels</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>Der ermittelte Signaturalgorithmus, SignatureAlgorithm.Unbekannt = Fehler aufgetreten</returns>
		public SignatureAlgorithm ErmittleSignaturAlgorithmusDesZertifikats(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err)
		{
			if (!Directory.Exists(zertifikatsVerzeichnis))
			{
				err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
				return SignatureAlgorithm.Unbekannt;
			}

			//// Initialisiere fideaAS-Health-Konnektor
			if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
			{
				DisposeHealthModular();
				return SignatureAlgorithm.Unbekannt;
			}

			//// Initialisiere fideaAS-Health-Administrator
			if (!InitialisiereHealthModularAdministrator(id, out err))
			{
				DisposeHealthModular();
				return SignatureAlgorithm.Unbekannt;
			}

			//// Importiere privaten Schlüssel und erzeuge Kennwortdatei. Kennwort muss nur beim Entschlüsseln vorhanden sein
			if (!ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort.Unverschluesselt, out err))
			{
				DisposeHealthModular();
				return SignatureAlgorithm.Unbekannt;
			}

			SignatureAlgorithm l_ergerr = SignatureAlgorithm.Unbekannt;

			HealthPrivateUserKey healthPrivateUserKey = healthAdministrator.PrivateUserKeys.selectPrivateUserKey(id, 0);

			if (!string.IsNullOrWhiteSpace(healthPrivateUserKey?.TrustCenterName))
			{
				// A trust center name with no entry in the connector's list gives null, and the
				// result stays Unbekannt.
				EnumHealthHashAlg? l_eHashAlg = healthConnector.getTrustCenters().getTrustCenterByName(healthPrivateUserKey.TrustCenterName)?.HashAlg;

				if (l_eHashAlg != null)
				{
					switch (l_eHashAlg.Value)
					{
						case EnumHealthHashAlg.errHashAlgSHA1:
							l_ergerr = SignatureAlgorithm.Sha1;
							break;

						case EnumHealthHashAlg.errHashAlgSHA256:
							// SHA-256 keys of exactly 4096 bits map to the 4096 variant, and every
							// other length maps to the 2048 variant. Example: a 3072-bit key gives
							// RSA_PSS_SHA256_MGF1_SHA256_2048.
							l_ergerr = (healthPrivateUserKey.KeyBitLength == 4096) ? SignatureAlgorithm.RSASSA_PSS : SignatureAlgorithm.Sha256;
							break;

						default:
							l_ergerr = SignatureAlgorithm.Unbekannt;
							break;
					}
				}
			}

			// The private key collection is released explicitly before the administrator that owns
			// it.
			healthAdministrator.PrivateUserKeys.Dispose();

			DisposeHealthModular();

			if (l_ergerr == SignatureAlgorithm.Unbekannt)
			{
				err = "Der Signatur-Algorithmus des Zertifikats kannn nicht bestimmt werden!";
			}

			return l_ergerr;
		}

		/// <summary>
		/// Liest die Informationen des Zertifikatsspeichers
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis in dem die Zertifikate gespeichert sind</param>
		/// <param name="verfahrensPraefix">Verfahrens-Präfix</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>Details zu den Zertifikaten, null falls ein Fehler aufgetreten ist</returns>
		public List<ZertifikatsDetails> LeseZertifikatsspeicher(string zertifikatsVerzeichnis, ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, out string err)
		{
			return LeseZertifikatsInformationen(zertifikatsVerzeichnis, protokollierung, out err);
		}

		/// <summary>
		/// Liest die Informationen des Zertifikatsspeichers
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis in dem die Zertifikate gespeichert sind</param>
		/// <param name="id">ID die inerhalb des Zertifikatsspeichers abgefragt werden soll</param>
		/// <param name="verfahrensPraefix">Verfahrens-Präfix</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>Details zu diesem einem Zertifikat, null falls ein Fehler aufgetreten ist</returns>
		public ZertifikatsDetails LeseZertifikatDetails(string zertifikatsVerzeichnis, string id, ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, out string err)
		{
			// The empty instance returned when nothing is found comes from this line.
			ZertifikatsDetails zertifikatsDetails = new ZertifikatsDetails();
			List<ZertifikatsDetails> l_lstzertifikatsDetails = LeseZertifikatsInformationen(zertifikatsVerzeichnis, protokollierung, id, out err);
			if (l_lstzertifikatsDetails == null || l_lstzertifikatsDetails.Count == 0)
			{
				// With no matching certificate the caller gets a new, empty ZertifikatsDetails
				// rather than null.
				return zertifikatsDetails;
			}

			// The entry with the latest GueltigBis wins. Ties keep the earlier entry because
			// Compare must be strictly less than zero. If the first entry has no end date it is
			// returned unchanged, because later entries are only compared when the current minimum
			// has a value. Example: [null, 2030] returns the first entry, while [2025, null, 2030]
			// returns the 2030 entry.
			DateTime? l_dtmminimumGueltigBis = l_lstzertifikatsDetails[0].GueltigBis;
			zertifikatsDetails = l_lstzertifikatsDetails[0];
			for (int l_intindex = 1; l_intindex < l_lstzertifikatsDetails.Count; l_intindex++)
			{
				var l_objzertifikatsDetails = l_lstzertifikatsDetails[l_intindex];
				if (l_dtmminimumGueltigBis.HasValue)
				{
					if (l_objzertifikatsDetails.GueltigBis.HasValue)
					{
						if (DateTime.Compare(l_dtmminimumGueltigBis.Value, l_objzertifikatsDetails.GueltigBis.Value) < 0)
						{
							l_dtmminimumGueltigBis = l_objzertifikatsDetails.GueltigBis;
							zertifikatsDetails = l_objzertifikatsDetails;
						}
					}
				}
			}

			return zertifikatsDetails;
		}

		/// <summary>
		/// Löscht das letzte Level des Zertifikatsspeichers
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis in dem die Zertifikate gespeichert sind</param>
		/// <param name="id">ID des Eintrags im Zertifikatsspeicher</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="serienNummerDesZuLoeschendenZertifikats">serienNummerDesZuLoeschendenZertifikats</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>Ergebnis des Löschens</returns>
		public DeleteCertificateResult LoescheZertifikatAusZertifikatsspeicher(string zertifikatsVerzeichnis, string id, ICryptProtokollierung protokollierung, string serienNummerDesZuLoeschendenZertifikats, out string err)
		{
			//// Verzeichnis mit den Zertifikaten prüfen
			if (!Directory.Exists(zertifikatsVerzeichnis))
			{
				err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
				return DeleteCertificateResult.ParameterNichtGueltig;
			}

			//// Initialisiere fideaAS-Health-Konnektor
			if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
			{
				DisposeHealthModular();
				return DeleteCertificateResult.FehlerAufgetreten;
			}

			//// Initialisiere fideaAS-Health-Administrator
			if (!InitialisiereHealthModularAdministrator(id, out err))
			{
				DisposeHealthModular();
				return DeleteCertificateResult.FehlerAufgetreten;
			}

			//// Zertifikatsspeicher auslesen
			HealthCertificatesStore l_objcertificatesStore = healthAdministrator.CertificatesStore;

			// An empty store stops the deletion before any serial is compared.
			if (l_objcertificatesStore.getCountOfCertificates() == 0)
			{
				DisposeHealthModular();
				err = "Der Zertifikatsspeicher ist leer!";
				return DeleteCertificateResult.ZertifikatNichtGefunden;
			}

			// The list is built with ToList before any removal, so removing certificates does not
			// change the sequence being enumerated. Null entries are dropped here.
			var l_lstZertifikateImZertifikatsSpeicher = l_objcertificatesStore.getCertificatesFor((string)null).Cast<HealthCertificate>().Where(healthCertificate => healthCertificate != null).ToList();
			EnumHealthConnectorErrors l_errerrorCode = EnumHealthConnectorErrors.errNotInCertificatesStore;
			// Every certificate with the given serial is removed, not just the first. The error
			// code kept is the one from the last removal.
			foreach (HealthCertificate healthCertificate in l_lstZertifikateImZertifikatsSpeicher.Where(c => string.Equals(c.SerialNr, serienNummerDesZuLoeschendenZertifikats, StringComparison.OrdinalIgnoreCase)))
			{
				l_errerrorCode = healthAdministrator.CertificatesStore.removeCertificate(healthCertificate);
			}

			DisposeHealthModular();
			// When no serial matched, the code stays errNotInCertificatesStore. The result is then
			// ZertifikatsSpeicherIstLeer, with err still empty from the administrator setup.
			if (l_errerrorCode != EnumHealthConnectorErrors.errSuccess)
			{
				return DeleteCertificateResult.ZertifikatNichtGefunden;
			}

			return DeleteCertificateResult.Ok;
		}

		/// <summary>
		/// Ermittelt die Schlüssellänge des privaten Schlüssels
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="id">Der Bezeichner des privaten Schlüssels</param>
		/// <param name="kennwort">Das Kennwort des privaten Schlüssels</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>Die Schlüssellänge, 0 = keine erkennbare Schlüssellänge</returns>
		public int GetKeyBitLength(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err)
		{
			if (!Directory.Exists(zertifikatsVerzeichnis))
			{
				err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
				return 0;
			}

			//// Initialisiere fideaAS-Health-Konnektor
			if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
			{
				DisposeHealthModular();
				return 0;
			}

			//// Initialisiere fideaAS-Health-Administrator
			if (!InitialisiereHealthModularAdministrator(id, out err))
			{
				DisposeHealthModular();
				return 0;
			}

			//// Importiere privaten Schlüssel und erzeuge Kennwortdatei. Kennwort muss nur beim Entschlüsseln vorhanden sein
			if (!ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort.Unverschluesselt, out err))
			{
				DisposeHealthModular();
				return 0;
			}

			// The first key for the ID, selected with the second argument 0, decides the reported
			// length.
			int l_intschluessellaenge = healthAdministrator.PrivateUserKeys.selectPrivateUserKey(id, 0).KeyBitLength;

			// The private key collection is released explicitly before the administrator that owns
			// it.
			healthAdministrator.PrivateUserKeys.Dispose();

			DisposeHealthModular();

			return l_intschluessellaenge;
		}

		/// <summary>
		/// Liest die Informationen des Zertifikatsspeichers
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis in dem die Zertifikate gespeichert sind</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>Details zu den Zertifikaten, null falls ein Fehler aufgetreten ist</returns>
		private List<ZertifikatsDetails> LeseZertifikatsInformationen(string zertifikatsVerzeichnis, ICryptProtokollierung protokollierung, out string err)
		{
			return LeseZertifikatsInformationen(zertifikatsVerzeichnis, protokollierung, string.Empty, out err);
		}

		/// <summary>
		/// Liest die Informationen des Zertifikatsspeichers
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis in dem die Zertifikate gespeichert sind</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="nurVonId">die Id des Zertifikats für das Infos ausgelesen werden sollen</param>
		/// <param name="err">Beschreibung der aufgetretenen Fehler</param>
		/// <returns>Details zu den Zertifikaten, eine leere Liste falls ein Fehler aufgetreten ist</returns>
		private List<ZertifikatsDetails> LeseZertifikatsInformationen(string zertifikatsVerzeichnis, ICryptProtokollierung protokollierung, string nurVonId, out string err)
		{
			//// Verzeichnis mit den Zertifikaten prüfen
			if (!Directory.Exists(zertifikatsVerzeichnis))
			{
				err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
				return new List<ZertifikatsDetails>();
			}

			//// Initialisiere fideaAS-Health-Konnektor
			if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
			{
				DisposeHealthModular();
				return new List<ZertifikatsDetails>();
			}

			//// Initialisiere fideaAS-Health-Administrator
			if (!InitialisiereHealthModularAdministrator(nurVonId, out err))
			{
				DisposeHealthModular();
				return new List<ZertifikatsDetails>();
			}

			//// Zertifikatsspeicher auslesen
			HealthCertificatesStore l_objcertificatesStore = healthAdministrator.CertificatesStore;

			List<ZertifikatsDetails> l_lstzertifikatsDetails;

			// An empty store falls back to inspecting the CertStor file directly, so the result
			// depends on that file rather than on the connector.
			if (l_objcertificatesStore.getCountOfCertificates() == 0)
			{
				DisposeHealthModular();
				// The connector is disposed before the fallback, which only uses the file system.
				l_lstzertifikatsDetails = GetCertificatesFromCertStor(zertifikatsVerzeichnis, nurVonId, out err);
				return l_lstzertifikatsDetails;
			}

			l_lstzertifikatsDetails = new List<ZertifikatsDetails>();
			// Null entries are skipped. An empty nurVonId keeps every certificate; otherwise only
			// aliases equal to nurVonId, ignoring case, are kept.
			foreach (HealthCertificate healthCertificate in l_objcertificatesStore.getCertificatesFor((string)null))
			{
				if (healthCertificate != null)
				{
					if (nurVonId.IsEmpty() || string.Equals(healthCertificate.Alias, nurVonId, StringComparison.OrdinalIgnoreCase))
					{
						ZertifikatsDetails l_objzertifikatsDetails = GetZertifikatsDetails(healthCertificate);
						l_lstzertifikatsDetails.Add(l_objzertifikatsDetails);
					}
				}
			}

			DisposeHealthModular();
			return l_lstzertifikatsDetails;
		}

		/// <summary>
		/// Wertet die Details zu einem Zertifikat aus
		/// </summary>
		/// <param name="healthCertificate">Das zu wertende Zertifikat.</param>
		/// <returns>Details zum Zertifikat</returns>
		private ZertifikatsDetails GetZertifikatsDetails(HealthCertificate healthCertificate)
		{
			ZertifikatsDetails l_objzertifikatsDetails = new ZertifikatsDetails()
			{
				Ansprechpartner = healthCertificate.Responsible,
			};

			DateTime? l_dtmundefined = null;
			// DateTime.TryParse reads the US-formatted string using the current culture. Any
			// string it cannot parse becomes null, and InitializeEncrypt never treats a null
			// GueltigBis as valid.
			l_objzertifikatsDetails.GueltigVon = (DateTime.TryParse(healthCertificate.getNotBefore(EnumHealthDateTimeFormat.errFormatDateTimeUS), out var ergDTGueltigVon)) ? new DateTime?(ergDTGueltigVon) : l_dtmundefined;
			l_objzertifikatsDetails.GueltigBis = (DateTime.TryParse(healthCertificate.getNotAfter(EnumHealthDateTimeFormat.errFormatDateTimeUS), out var ergDTGueltigBis)) ? (DateTime?)ergDTGueltigBis : null;
			l_objzertifikatsDetails.Id = healthCertificate.Alias;
			l_objzertifikatsDetails.Institution = healthCertificate.Company;
			l_objzertifikatsDetails.SerienNummer = healthCertificate.SerialNr;
			l_objzertifikatsDetails.KeyBitLength = healthCertificate.KeyBitLength;

			///// Prüft, ob es sich um ein WurzelZertifikat handelt.
			string l_strsignedBy;
			// The X.509 certificate is rebuilt from the module's bytes so that CryptHelper can
			// decide whether it is a root certificate.
			var l_x509CertificateToValidate = CryptHelper.GetX509Certificate(healthCertificate.getCertificateBytes(), out l_strsignedBy);
			l_objzertifikatsDetails.IsRootCertificate = CryptHelper.IsRootCertificate(l_x509CertificateToValidate);

			switch (healthCertificate.HashAlg)
			{
				case EnumHealthHashAlg.errHashAlgSHA1:
					l_objzertifikatsDetails.Signaturalgorithmus = SignatureAlgorithm.Sha1;
					break;

				case EnumHealthHashAlg.errHashAlgSHA256:
					// This uses the same mapping as ErmittleSignaturAlgorithmusDesZertifikats:
					// SHA-1 gives RSA_SHA1, and SHA-256 depends on whether the key has exactly
					// 4096 bits.
					l_objzertifikatsDetails.Signaturalgorithmus = l_objzertifikatsDetails.KeyBitLength == 4096 ? SignatureAlgorithm.RSASSA_PSS : SignatureAlgorithm.Sha256;
					break;

				default:
					l_objzertifikatsDetails.Signaturalgorithmus = SignatureAlgorithm.Unbekannt;
					break;
			}

			return l_objzertifikatsDetails;
		}

		/// <summary>
		/// Liefert die Details des Speichers
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="nurVonId">Die ID für die Details abgerufen werden sollen</param>
		/// <param name="err">Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>Details des Zertifikatsspeichers</returns>
		private List<ZertifikatsDetails> GetCertificatesFromCertStor(string zertifikatsVerzeichnis, string nurVonId, out string err)
		{
			string l_strdatei;
			try
			{
				// The store file is expected at CertStor\Smile.cst inside the certificate
				// directory.
				l_strdatei = Path.Combine(zertifikatsVerzeichnis, "CertStor");
				l_strdatei = Path.Combine(l_strdatei, "Smile.cst");
			}
			catch (Exception ex)
			{
				err = string.Format("Der Zertifikatsspeicher kann nicht gelesen werden! {0}", ex);
				return new List<ZertifikatsDetails>();
			}

			var l_lstzertifikatsDetails = new List<ZertifikatsDetails>();
			var l_objzertifikatsDetails = GetZertifikatsDetails(l_strdatei, out err);

			if (!err.IsEmpty())
			{
				return new List<ZertifikatsDetails>();
			}

			if (l_objzertifikatsDetails != null)
			{
				if (nurVonId.IsEmpty() || string.Equals(l_objzertifikatsDetails.Id, nurVonId, StringComparison.OrdinalIgnoreCase))
				{
					l_lstzertifikatsDetails.Add(l_objzertifikatsDetails);
				}

				return l_lstzertifikatsDetails;
			}

			err = "Der Zertifikatsspeicher ist leer!";
			return new List<ZertifikatsDetails>();
		}

		/// <summary>
		/// Liefert anhand der Datei des Zertifikatsspeichers dessen Status.
		/// </summary>
		/// <param name="datei">die Datei des Zertifikatsspeichers.</param>
		/// <param name="err">[out] Beschreibung des aufgetretenen Fehlers, ansonsten string.empty</param>
		/// <returns>Details = falls Details  geliefert werden konnte</returns>
		private static ZertifikatsDetails GetZertifikatsDetails(string datei, out string err)
		{
			err = string.Empty;
			ZertifikatsDetails result = null;

			if (!File.Exists(datei))
			{
				// A missing store file and a non-empty store file both give one entry with status
				// Fehlt and no Id. A caller filtering by ID never matches such an entry, because
				// its Id is null.
				result = new ZertifikatsDetails() { CertificateStatus = CertificateStatus.KeinPrivaterSchluessel };
			}
			else
			{
				try
				{
					FileInfo fileInfo = new FileInfo(datei);

					// An existing but empty store file leaves result null.
					// GetCertificatesFromCertStor then reports "Der Zertifikatsspeicher ist
					// leer!".
					if (fileInfo.Length > 0)
					{
						result = new ZertifikatsDetails() { CertificateStatus = CertificateStatus.KeinPrivaterSchluessel };
					}
				}
				catch (Exception ex)
				{
					err = string.Format("Der Zertifikatsspeicher kann nicht gelesen werden! {0}", ex);
					return null;
				}
			}

			return result;
		}

		/// <summary>
		/// sucht im Zertifikatsspeicher nach der Seriennummer und holt sich die ID
		/// </summary>
		/// <param name="serienNummer">Die Seriennummer</param>
		/// <param name="id"> die ID des Zertifikats </param>
		/// <param name="err">[in] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = Id gefunden, false sonst</returns>
		private bool SucheSeriennummerImZertifikatsSpeicher(string serienNummer, out string id, out string err)
		{
			id = string.Empty;

			// This runs with an empty ID and replaces any administrator and data processor that
			// existed, but it does not dispose the new administrator. The caller disposes it after
			// the whole recipient loop.
			if (!InitialisiereHealthModularAdministrator(string.Empty, out err))
			{
				return false;
			}

			//// Zertifikatsspeicher auslesen
			HealthCertificatesStore l_objcertificatesStore = healthAdministrator.CertificatesStore;

			// An empty store counts as a failure and stops the caller's loop. A store that simply
			// lacks the serial returns true with an empty id, and the caller then moves on to the
			// next recipient.
			if (l_objcertificatesStore.getCountOfCertificates() == 0)
			{
				err = "Der Zertifikatsspeicher ist leer!";
				return false;
			}

			foreach (HealthCertificate healthCertificate in l_objcertificatesStore.getCertificatesFor((string)null))
			{
				if (healthCertificate != null)
				{
					if (string.Equals(healthCertificate.SerialNr, serienNummer, StringComparison.OrdinalIgnoreCase))
					{
						// The first certificate with a matching serial decides the ID. Later
						// entries with the same serial are ignored.
						id = healthCertificate.Alias;
						break;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Erstellt eine Zertifizierungsanfrage mit dem gegebenen Privaten Schlüssel für das Zertifikat
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="trustCenter">Der TrustCenter-Name</param>
		/// <param name="laenderCode">Der Ländercode</param>
		/// <param name="id">Der bezeichner den der privaten Schlüssel erhalten soll</param>
		/// <param name="kennwort">Das Kennwort des privaten Schlüssels</param>
		/// <param name="verfahrensPraefix">Das Verfahrenspraefix um den passenden Eintrag im HelathModular zu finden</param>
		/// <param name="institution">Die Institution</param>
		/// <param name="ansprechPartner">Der Ansprechpartner (Name der Kontaktperson)</param>
		/// <param name="signaturalgorithmus">Der Signaturalgorithmus welcher im HealthModular für die Suche nach dem TrustCenter verwendet werden soll</param>
		/// <param name="zertifzierungsAnfrageDatei">[out] Pfad+Name</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="err">Beschreibung der aufgetretenen Probleme, falls welche auftreten.</param>
		/// <returns>Falls das Ergebnis nicht positiv ist, wird detailierter beschreibungstext in err übergeben</returns>
		public bool ZertifizierungsanfrageErstellen(string zertifikatsVerzeichnis, string trustCenter, string laenderCode, string id, VerschlWort kennwort, ProcedurePrefix verfahrensPraefix, string institution, string ansprechPartner, SignatureAlgorithm signaturalgorithmus, out string zertifzierungsAnfrageDatei, ICryptProtokollierung protokollierung, out string err)
		{
			zertifzierungsAnfrageDatei = string.Empty;

			//// Parameter prüfen und Vorbereitungen treffen
			if (!VoraussetzungenFuerZertifizierungsanfrageErstellenErfuellt(zertifikatsVerzeichnis, protokollierung, ref trustCenter, laenderCode, id, verfahrensPraefix, institution, ansprechPartner, signaturalgorithmus, out err))
			{
				return false;
			}

			//// Initialisiere fideaAS-Health-Konnektor
			if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
			{
				DisposeHealthModular();
				return false;
			}

			//// Initialisiere fideaAS-Health-Administrator
			if (!InitialisiereHealthModularAdministrator(id, out err))
			{
				DisposeHealthModular();
				return false;
			}

			//// Privaten Schlüssel erzeugen
			if (!ErstellePrivatenSchluessel(trustCenter, id, kennwort, institution, ansprechPartner, out err))
			{
				DisposeHealthModular();
				return false;
			}

			//// anschließend erzeugen wir die Zertifizierungsanforderung
			if (!ErstelleZertifizierungsAnfrageDatei(zertifikatsVerzeichnis, id, out zertifzierungsAnfrageDatei, out err))
			{
				DisposeHealthModular();
				return false;
			}

			DisposeHealthModular();
			return true;
		}

		/// <summary>
		/// Prüft, ob die zulässigen Parameter für das Erzeugen einer Zertifizierungsanfrage vorhanden ist
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="trustCenter">Der TrustCenter-Name</param>
		/// <param name="laenderCode">Der Ländercode</param>
		/// <param name="id">Der bezeichner den der privaten Schlüssel erhalten soll</param>
		/// <param name="verfahrensPraefix">Das Verfahrenspraefix um den passenden Eintrag im HelathModular zu finden</param>
		/// <param name="institution">Die Institution</param>
		/// <param name="ansprechPartner">Der Ansprechpartner (Name der Kontaktperson)</param>
		/// <param name="signaturalgorithmus">Der Signaturalgorithmus welcher im HealthModular für die Suche nach dem TrustCenter verwendet werden soll</param>
		/// <param name="err">Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = Vorbereitungen Ok, false = sonst</returns>
		private bool VoraussetzungenFuerZertifizierungsanfrageErstellenErfuellt(string zertifikatsVerzeichnis, ICryptProtokollierung protokollierung, ref string trustCenter, string laenderCode, string id, ProcedurePrefix verfahrensPraefix, string institution, string ansprechPartner, SignatureAlgorithm signaturalgorithmus, out string err)
		{
			//// Prüfen, ob Verzeichnis vorhanden, falls ja wird der Inhalt entfernt, ansonsten zuerst erzeugt.
			if (Directory.Exists(zertifikatsVerzeichnis))
			{
				// An existing certificate directory loses all its subdirectories before any other
				// parameter is checked. An invalid trust center, ID or prefix therefore still
				// leaves the store and keys removed.
				if (!Helper.Helper.DeleteSubDirectories(zertifikatsVerzeichnis, out err))
				{
					return false;
				}
			}
			else
			{
				if (!Helper.Helper.CreateDirectory(zertifikatsVerzeichnis, out err))
				{
					return false;
				}
			}

			//// Trustcenter prüfen.
			if (trustCenter.IsEmpty())
			{
				err = "Der Name des TrustCenters wurde nicht übergeben!";
				return false;
			}

			//// Laendercode prüfen.
			if (laenderCode.IsEmpty())
			{
				err = "Der Ländercode wurde nicht übergeben!";
				return false;
			}

			//// Id auf Zeichenlänge prüfen
			if (!IsIdValid(id, out err))
			{
				return false;
			}

			//// Prefix prüfen.
			if (verfahrensPraefix != ProcedurePrefix.BN && verfahrensPraefix != ProcedurePrefix.IK)
			{
				// Certificate requests accept only the BN and IK prefixes, which
				// IsVerfahrensPraefix matches against NumberPrefix.
				err = string.Format("Das Präfix \"{0}\" ist nicht zulässig!", verfahrensPraefix);
				return false;
			}

			//// Institution prüfen.
			if (institution.IsEmpty())
			{
				err = "Die Institution wurde nicht übergeben!";
				return false;
			}

			//// Ansprechpartner prüfen.
			if (ansprechPartner.IsEmpty())
			{
				err = "Der Name der Kontaktperson wurde nicht übergeben!";
				return false;
			}

			//// Für den weiteren Verarbeitungsprozess muss die vollständige Kennung des TrustCenter ermittelt wird. Bsp. errHashAlgSHA1-bn-publicid-allw-testkarten-minimal-12-11
			string l_strtrustCenterAlias = ErmittleTrustCenter(zertifikatsVerzeichnis, protokollierung, trustCenter, verfahrensPraefix, laenderCode, signaturalgorithmus, out err);
			// ErmittleTrustCenter sets err whenever it finds no alias, so the error is reported
			// here. The trust center name from the caller is replaced by the full alias only on
			// success.
			if (!err.IsEmpty())
			{
				return false;
			}

			if (l_strtrustCenterAlias.IsEmpty())
			{
				err = string.Format("Zum Trustcenter \"{0}\" Präfix \"{1}\", Länderkode \"{2}\" und Signaturalgorithmus \"{3}\" kann kein Alias-Eintrag ermittelt werden!", trustCenter, verfahrensPraefix, laenderCode, signaturalgorithmus);
				return false;
			}

			// The ref parameter now holds the alias of the trust center entry, which createUserKey
			// receives in place of the plain name.
			trustCenter = l_strtrustCenterAlias;
			return true;
		}

		/// <summary>
		/// Erstellt den privaten Schlüssel
		/// </summary>
		/// <param name="trustCenter">Der TrustCenter-Name inklusive des eindeutigen Präfix</param>
		/// <param name="id">Der Bezeichner den der privaten Schlüssel erhalten soll</param>
		/// <param name="kennwort">Das Kennwort des privaten Schlüssels</param>
		/// <param name="institution">Die Institution</param>
		/// <param name="ansprechPartner">Der Ansprechpartner (Name der Kontaktperson)</param>
		/// <param name="err">[out] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = keine Fehler aufgetretten, false sonst</returns>
		private bool ErstellePrivatenSchluessel(string trustCenter, string id, VerschlWort kennwort, string institution, string ansprechPartner, out string err)
		{
			err = string.Empty;

			//// Privaten Schlüssel erzeugen
			if (healthAdministrator.PrivateUserKeys.createUserKey(trustCenter, id, institution, ansprechPartner, kennwort.Unverschluesselt) != EnumHealthConnectorErrors.errSuccess)
			{
				// Any code other than errSuccess counts as failure, and the module's own error
				// text is not passed on.
				err = "Der private Schlüssel kann nicht erzeugt werden!";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Legt die Datei für die Zertifizierungsanfrage im vorgesehenen Verzeichnis zum Abholen ab
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="id">Der Bezeichner den der privaten Schlüssel erhalten soll</param>
		/// <param name="zertifzierungsAnfrageDatei">[out] Pfad+Name</param>
		/// <param name="err">[out] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = keine Fehler aufgetretten, false sonst</returns>
		private static bool ErstelleZertifizierungsAnfrageDatei(string zertifikatsVerzeichnis, string id, out string zertifzierungsAnfrageDatei, out string err)
		{
			err = string.Empty;
			zertifzierungsAnfrageDatei = string.Empty;

			string l_strpfadName = Path.Combine(zertifikatsVerzeichnis, "CertReqs");
			// The module writes the request under the full ID; the step below may shorten that
			// name.
			l_strpfadName = Path.Combine(l_strpfadName, id + ".p10");
			// IDs are at least eight characters long because of IsIdValid, so only longer IDs are
			// renamed to their first eight characters. Example: id "12345678901" turns
			// CertReqs\12345678901.p10 into CertReqs\12345678.p10, while "12345678" keeps its
			// name.
			if (id.Length > 8)
			{
				string l_strzielPfadName = Path.Combine(zertifikatsVerzeichnis, "CertReqs");
				l_strzielPfadName = Path.Combine(l_strzielPfadName, id.Substring(0, 8) + ".p10");
				try
				{
					// In .NET Framework File.Move throws when the target exists, so an older
					// request file with the same first eight characters makes this step fail.
					File.Move(l_strpfadName, l_strzielPfadName);
					zertifzierungsAnfrageDatei = l_strzielPfadName;
				}
				catch (Exception ex)
				{
					err = string.Format("Die Datei \"{0}\" kann nicht in \"{1}\" umbenannt werden! {2}", l_strpfadName, l_strzielPfadName, ex);
					try
					{
						// The request written under the full ID is removed after a failed rename,
						// so no request file is left behind.
						File.Delete(l_strpfadName);
					}
					catch
					{
					}
					return false;
				}
			}
			else
			{
				zertifzierungsAnfrageDatei = l_strpfadName;
			}

			return true;
		}

		/// <summary>
		/// Ermittelt den TrustCenter unter Beachtung des Verfahrensprefix und Ländercode
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="trustCenterName">Der TrustCenter-Name</param>
		/// <param name="verfahrensPraefix">Das Verfahrenspraefix um den passenden Eintrag im HelathModular zu finden</param>
		/// <param name="laenderCode">Der Ländercode</param>
		/// <param name="signaturalgorithmus">Der Signaturalgorithmus welcher im HealthModular für die Suche nach dem TrustCenter verwendet werden soll</param>
		/// <param name="err">[out] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>string.Empty = Fehler aufgetretten, TrustCenter-Eintrag (z.B. errHashAlgSHA1-bn-publicid-allw-testkarten-minimal-12-11) sonst</returns>
		private string ErmittleTrustCenter(string zertifikatsVerzeichnis, ICryptProtokollierung protokollierung, string trustCenterName, ProcedurePrefix verfahrensPraefix, string laenderCode, SignatureAlgorithm signaturalgorithmus, out string err)
		{
			//// Initialisiere fideaAS-Health-Konnektor
			if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
			{
				DisposeHealthModular();
				return string.Empty;
			}

			string alias = string.Empty;
			HealthTrustCenters healthTrustCenters = healthConnector.getTrustCenters();
			foreach (HealthTrustCenter healthTrustCenter in healthTrustCenters)
			{
				// The first trust center that matches prefix, algorithm and distinguished name
				// wins, in the order the connector lists them.
				if (IsVerfahrensPraefix(healthTrustCenter, verfahrensPraefix) && IsSignaturalgorithmus(healthTrustCenter, signaturalgorithmus) && IsTrustCenter(healthTrustCenter, laenderCode, trustCenterName))
				{
					//// Name im Zertifikatsspeicher ist der Alias-Name.
					alias = healthTrustCenter.Name;
					break;
				}
			}

			// The connector stays open on every path after a successful initialization. The next
			// InitialisiereHealthModularConnector call disposes it.
			if (alias.IsEmpty())
			{
				err = string.Format("Zum Trustcenter \"{0}\" Präfix \"{1}\", Länderkode \"{2}\" und Signaturalgorithmus \"{3}\" kann kein Alias-Eintrag ermittelt werden!", trustCenterName, verfahrensPraefix, laenderCode, signaturalgorithmus);
			}

			return alias;
		}

		/// <summary>
		/// Prüft ob die Verfahrenspräfix des healthTrustCenter gleich verfahrensPraefix ist
		/// </summary>
		/// <param name="healthTrustCenter">HealthTrustCenter</param>
		/// <param name="verfahrensPraefix">Verfahrens-Präfix</param>
		/// <returns>true wenn gleich verfahrensPraefix ist, sonst false</returns>
		private bool IsVerfahrensPraefix(HealthTrustCenter healthTrustCenter, ProcedurePrefix verfahrensPraefix)
		{
			// Prefixes other than BN and IK accept every trust center.
			// VoraussetzungenFuerZertifizierungsanfrageErstellenErfuellt only lets BN and IK
			// through.
			if (verfahrensPraefix == ProcedurePrefix.BN && !string.Equals(healthTrustCenter.NumberPrefix, "BN", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			if (verfahrensPraefix == ProcedurePrefix.IK && !string.Equals(healthTrustCenter.NumberPrefix, "IK", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Prüft ob healthTrustCenter gleich Signaturalgorithmus ist
		/// </summary>
		/// <param name="healthTrustCenter">HealthTrustCenter</param>
		/// <param name="signaturalgorithmus">Der Signaturalgorithmus welcher im HealthModular für die Suche nach dem TrustCenter verwendet werden soll</param>
		/// <returns>true wenn SignaturAlgorithmus gleich, sonst false</returns>
		private bool IsSignaturalgorithmus(HealthTrustCenter healthTrustCenter, SignatureAlgorithm signaturalgorithmus)
		{
			// Taken together, the two checks for RSA_PSS_SHA256_MGF1_SHA256_2048 only require
			// SHA-256, whatever the key length. RSA_PSS_SHA256_MGF1_SHA256_4096 and every other
			// value accept all trust centers.
			if (signaturalgorithmus == SignatureAlgorithm.Sha256 && healthTrustCenter.KeyBitLength == 4096 && healthTrustCenter.HashAlg != EnumHealthHashAlg.errHashAlgSHA256)
			{
				return false;
			}

			if (signaturalgorithmus == SignatureAlgorithm.Sha256 && healthTrustCenter.KeyBitLength != 4096 && healthTrustCenter.HashAlg != EnumHealthHashAlg.errHashAlgSHA256)
			{
				return false;
			}

			if (signaturalgorithmus == SignatureAlgorithm.Sha1 && healthTrustCenter.HashAlg != EnumHealthHashAlg.errHashAlgSHA1)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Prüft ob das healthTrustCenter gleich laenderCode ist
		/// </summary>
		/// <param name="healthTrustCenter">HealthTrustCenter</param>
		/// <param name="laenderCode">Der Ländercode</param>
		/// <param name="trustCenterName">Der TrustCenter Name</param>
		/// <returns>true wenn gleich, sonst false</returns>
		private bool IsTrustCenter(HealthTrustCenter healthTrustCenter, string laenderCode, string trustCenterName)
		{
			// The distinguished name must match exactly apart from letter case, including the "; "
			// separator. Example: laenderCode "DE" and name "X" match "C=DE; O=X" but not
			// "C=DE;O=X".
			if (!string.Equals(healthTrustCenter.DistName, "C=" + laenderCode + "; O=" + trustCenterName, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Liest die Zertifizierungsantwort ein
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="id">Der Bezeichner den der privaten Schlüssel erhalten soll</param>
		/// <param name="kennwort">Das Kennwort des privaten Schlüssels</param>
		/// <param name="zertifzierungsAnwortDatei">Der Dateiname inklusive Pfadinformationen</param>
		/// <param name="zertifizierungsantwortInfo">Enthält die Information, welche Zertifikatsstufe kaputt gegangen ist</param>
		/// <param name="protokollierung">Die Protokollierungsinformationen</param>
		/// <param name="err">[out] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = keine Fehler aufgetretten, false sonst</returns>
		public bool ZertifizierungsantwortEinlesen(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertifzierungsAnwortDatei, out CertificateResponse zertifizierungsantwortInfo, ICryptProtokollierung protokollierung, out string err)
		{
			zertifizierungsantwortInfo = CertificateResponse.DateiIstOk;

			//// Parameter prüfen
			if (!ParameterFuerZertifizierungsantwortEinlesenGueltig(zertifikatsVerzeichnis, id, zertifzierungsAnwortDatei, out err))
			{
				// Parameters are checked before anything is copied into the certificate directory.
				return false;
			}

			//// Zertifizierungsantwort an der passenden Stelle ablegen.
			string l_strzertifizierungsAntwortDatei = Path.Combine(zertifikatsVerzeichnis, "CertRpls");
			l_strzertifizierungsAntwortDatei = Path.Combine(l_strzertifizierungsAntwortDatei, id + ".p7c");

			try
			{
				// The reply is copied under the ID's name and overwrites an earlier copy. The
				// original file given by the caller is never touched.
				File.Copy(zertifzierungsAnwortDatei, l_strzertifizierungsAntwortDatei, true);
			}
			catch (Exception ex)
			{
				err = string.Format("Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", zertifzierungsAnwortDatei, l_strzertifizierungsAntwortDatei, ex);
				return false;
			}

			//// Initialisiere fideaAS-Health-Konnektor
			if (!InitialisiereHealthModularConnector(zertifikatsVerzeichnis, protokollierung, out err))
			{
				DisposeHealthModular();
				return false;
			}

			//// Importiere privaten Schlüssel und erzeuge Kennwortdatei. Kennwort muss nur beim Entschlüsseln vorhanden sein
			if (!ImportierePrivatenSchluesselUndErzeugeKennwortdatei(zertifikatsVerzeichnis, id, kennwort.Unverschluesselt, out err))
			{
				// The private key import runs before the administrator line below, and it creates
				// its own administrator. The next step then replaces that administrator with a new
				// one for the same ID.
				DisposeHealthModular();
				return false;
			}

			//// Initialisiere fideaAS-Health-Administrator
			if (!InitialisiereHealthModularAdministrator(id, out err))
			{
				DisposeHealthModular();
				return false;
			}

			//// Zertifizierungsantwort laden
			EnumHealthConnectorErrors l_errerrorCode = healthAdministrator.PrivateUserKeys.loadReply(l_strzertifizierungsAntwortDatei);

			// The error text is read here because the next line disposes the connector that
			// supplies it.
			string l_strerrorText = healthConnector.getErrorText(l_errerrorCode);

			DisposeHealthModular();

			//// Sollte kein Fehler aufgetreten sein oder bereits ein Zertifikat vorhanden sein, ist alles ok, läuft halt.
			if (l_errerrorCode == EnumHealthConnectorErrors.errSuccess || l_errerrorCode == EnumHealthConnectorErrors.errCertificateAlreadyLoaded)
			{
				// errCertificateAlreadyLoaded counts as success, so a reply can be loaded again
				// without failing. Both success codes leave the copied reply in CertRpls; every
				// other code deletes it before returning.
				return true;
			}

			//// Daten aufräumen.
			ZertifizierungsantwortEinlesenCleanup(l_strzertifizierungsAntwortDatei);

			//// Je nach Fehler entsprechende Antworten.
			if (l_errerrorCode == EnumHealthConnectorErrors.errCertificateNotFromRequestedPrivateKey || l_errerrorCode == EnumHealthConnectorErrors.errCertificateChainNotCompleteAnymore)
			{
				// Only a reply that does not belong to the private key, or one that breaks the
				// certificate chain, gives FalscheAntwort. Every other code gives
				// UnbekannterFehler.
				err = string.Format("Die Datei \"{0}\" kann nicht eingelesen werden (Fehlercode {1})! Die Datei passt nicht zu Ihrem privaten Schlüssel.", zertifzierungsAnwortDatei, l_errerrorCode);
				zertifizierungsantwortInfo = CertificateResponse.DateiPasstNichtZumPrivatenSchluessel;
				return false;
			}

			err = string.Format("Die Datei \"{0}\" kann nicht eingelesen werden (Fehlercode {1})! {2}.", zertifzierungsAnwortDatei, l_errerrorCode, l_strerrorText);
			zertifizierungsantwortInfo = CertificateResponse.DateiIstBeschaedigt;

			return false;
		}

		/// <summary>
		/// Die Parameter für das Einlesen der Zertifizierungsantwort prüfen.
		/// </summary>
		/// <param name="zertifikatsVerzeichnis">Das Verzeichnis mit den Zertifikaten</param>
		/// <param name="id">Der Bezeichner den der privaten Schlüssel erhalten soll</param>
		/// <param name="zertifzierungsAnwortDatei">Der Dateiname inklusive Pfadinformationen</param>
		/// <param name="err">[out] Beschreibung des aufgetretenen Fehlers</param>
		/// <returns>true = Parameter gültig, false sonst</returns>
		private static bool ParameterFuerZertifizierungsantwortEinlesenGueltig(string zertifikatsVerzeichnis, string id, string zertifzierungsAnwortDatei, out string err)
		{
			//// Prüfung des Zertifikatsverzeichnisses.
			if (!Directory.Exists(zertifikatsVerzeichnis))
			{
				err = "Das Verzeichnis \"" + zertifikatsVerzeichnis + "\" ist nicht vorhanden!";
				return false;
			}

			//// Id auf Zeichenlänge prüfen
			if (!IsIdValid(id, out err))
			{
				return false;
			}

			//// Prüfung Zertifizierungsantwort Datei.
			try
			{
				// The extension is compared without regard to case, so ".p7c" and ".P7C" both
				// pass. The check runs before File.Exists, so a wrong extension is reported even
				// for a missing file.
				if (!string.Equals(Path.GetExtension(zertifzierungsAnwortDatei), ".P7C", StringComparison.OrdinalIgnoreCase))
				{
					err = "Die Datei \"" + zertifzierungsAnwortDatei + "\" ist kein P7C-Datei!";
					return false;
				}
			}
			catch (Exception ex)
			{
				err = string.Format("Die Dateinamenserweiterung der Datei \"{0}\" kann nicht ermittelt werden! {1}", zertifzierungsAnwortDatei, ex);
				return false;
			}

			if (!File.Exists(zertifzierungsAnwortDatei))
			{
				err = "Die Datei \"" + zertifzierungsAnwortDatei + "\" ist nicht vorhanden!";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Führt Aufräumarbeiten bei Zertifizierungsantwort durch.
		/// </summary>
		/// <param name="file">Zertifizierungsantwort-Datei</param>
		private void ZertifizierungsantwortEinlesenCleanup(string file)
		{
			try
			{
				File.Delete(file);
			}
			catch
			{
			}
		}
	}
}
