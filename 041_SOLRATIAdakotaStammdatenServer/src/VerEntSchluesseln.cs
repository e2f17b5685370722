using SOLRATIA.dakota.AesCrypt;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using System;
using System.IO;

namespace SOLRATIA.dakota.StammdatenServer
{
	// ReSharper disable once InconsistentNaming
	public class VerEntSchluesseln
	{
		/// <summary>
		/// Serialisiert ein XmlObjekt, verschlüssel das serialisierte File und speichert dieses am angegeben Pfad
		/// </summary>
		/// <param name="type">Der Typ des Objektes</param>
		/// <param name="xmlObjekt">Das Object, das seriell abgespeichert werden soll</param>
		/// <param name="verschluesselteDatei">Der Pfad zu der verschlüsselten Datei</param>
		/// <param name="err">Fehlermeldung, wenn es nicht gelungen ist</param>
		/// <returns></returns>
		public bool Verschluesseln(Type type, object xmlObjekt, string verschluesselteDatei, out string err)
		{
			// Encrypt path: serialize to a temp file, encrypt it to the target, then delete the
			// temp file. Every exit after the temp path exists deletes it again, so a failure
			// leaves no plaintext XML behind.
			string tempFile;
			try
			{
				// Temporäre Datei erstellen
				tempFile = Path.Combine(Helper.Helper.GetTempPathDir(), Helper.Helper.GetRandomTempFileName());
			}
			catch (Exception ex)
			{
				err = String.Format("Das Verschlüsseln der Datei ist nicht möglich! {0}", ex);
				return false;
			}

			// Datei schreiben
			if (!new XmlHelper().WriteFile(tempFile, type, xmlObjekt, out err))
			{
				Helper.Helper.LoescheDatei(tempFile);
				return false;
			}

			// Datei verschlüsseln
			var aesCrypt = new AesCrypt.AesCrypt();
			// err is an out parameter of the encryption call, so it holds only the encryption
			// error.
			if (!aesCrypt.VerschluessleDatei(tempFile, verschluesselteDatei, out err))
			{
				err = "Das Verschlüsseln der Datei ist nicht möglich! " + err;
				Helper.Helper.LoescheDatei(tempFile);
				return false;
			}

			Helper.Helper.LoescheDatei(tempFile);
			return true;
		}

		/// <summary>
		/// Entschlüsselt einen String und deserialisiert diesen wieder als xml-Objekt 
		/// </summary>
		/// <param name="verschluesselteDatei">Dateinpfad, wo die verschlüsselte Datei liegt</param>
		/// <param name="type">Type des Objektes</param>
		/// <param name="xmlObjekt">Das xml-Objekt</param>
		/// <param name="err">Fehlermeldung. Ergebnis wenn false</param>
		/// <returns></returns>
		public bool Entschluesseln(string verschluesselteDatei, Type type, out object xmlObjekt, out string err)
		{
			// A non-null placeholder is assigned so callers get an object even when returning
			// false; only a true result carries the deserialized value.
			xmlObjekt = new object();
			string tempFile;
			try
			{
				// Temporäre Datei erstellen
				tempFile = Path.Combine(Helper.Helper.GetTempPathDir(), Helper.Helper.GetRandomTempFileName());
			}
			catch (Exception ex)
			{
				err = String.Format("Das Entschlüsseln der Datei ist nicht möglich! {0}", ex);
				return false;
			}

			// Datei entschlüsseln
			var aesCrypt = new AesCrypt.AesCrypt();
			// Unlike the other failure branches, this one returns without deleting tempFile, so
			// whatever the decryption wrote there may remain.
			if (!aesCrypt.EntschluessleDatei(verschluesselteDatei, tempFile, out err))
			{
				// The source path is put into the message so the caller can tell which file
				// failed.
				err = "Das Entschlüsseln der Datei \"" + verschluesselteDatei + "\" ist nicht möglich! " + err;
				return false;
			}

			// Datei lesen
			if (!new XmlHelper().ReadFile(tempFile, type, out xmlObjekt, out err))
			{
				Helper.Helper.LoescheDatei(tempFile);
				return false;
			}

			Helper.Helper.LoescheDatei(tempFile);
			return true;
		}
	}
}
