using System;
using System.IO;
using SOLRATIA.dakota.AesCrypt;
using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.Helper
{
    /// <summary>
    /// Klasse zum Ver- und Enschluesseln von Dateien.
    /// </summary>
    public class VerEntSchluesseln
    {
        /// <summary>
        /// Erzeugt eine neue Instanz der Klasse VerEntSchlüsseln.
        /// </summary>
        public VerEntSchluesseln(Helper helper)
        {
            ArgumentNullException.ThrowIfNull(helper);

            Helper = helper;
            AesCrypt = new AesCrypt.AesCrypt();
        }

        private AesCrypt.AesCrypt AesCrypt { get; }

        private Helper Helper { get; }

        /// <summary>
        /// Entschlüsselt eine AES-verschlüsselte XML-Datei und liefert den Inhalt als XML-Objekt
        /// vom übergebenen Typ zurück.
        /// </summary>
        /// <param name="verschluesselteDatei">Der Dateiname der verschlüsselten XML-Datei.</param>
        /// <param name="type">Der Objekttyp, in den die Datei eingelesen werden soll.</param>
        /// <param name="xmlObject">Das eingelesene XML-Objekt.</param>
        /// <param name="err">Die Fehlerausgabe.</param>
        /// <returns>True bei Erfolg, ansonsten False.</returns>
        public bool Entschluesseln(string verschluesselteDatei, Type type, out object? xmlObject, out string err)
        {
            xmlObject = null;

            string datei;
            try
            {
                // The decrypted content goes to a randomly named file in the temp folder. If
                // building the name fails, the method returns before anything is written.
                datei = Path.Combine(Path.GetTempPath(), Helper.GetRandomTempFileName());
            }
            catch (Exception e)
            {
                err = "Das Entschlüsseln der Datei ist nicht möglich! " + e.Message;
                return false;
            }

            // Datei mit dem verschlüsselten Inhalt einlesen und in Datei mit entschlüsselten Inhalt speichern
            if (!AesCrypt.EntschluessleDatei(verschluesselteDatei, datei, out err))
            {
                // Prefixes the message from AesCrypt with the name of the source file.
                err = "Das Entschlüsseln der Datei \"" + verschluesselteDatei + "\" ist nicht möglich! " + err;
                return false;
            }

            // Inhalt der entschlüsselten Datei in Objekt einlesen
            XmlHelper xmlHelper = new(Helper);
            // A read that succeeds but yields null also counts as failure. err is filled here if
            // ReadFile left it empty.
            if (!xmlHelper.ReadFile(datei, type, out xmlObject, out err) || xmlObject == null)
            {
                if (string.IsNullOrEmpty(err))
                {
                    err = "xmlObject ist NULL!";
                }

                // The plaintext temp file is deleted on both outcomes of the read.
                Helper.FileDelete(datei);
                // Die Fehlermeldung wird in ReadFile gesetzt
                return false;
            }

            Helper.FileDelete(datei);

            return true;
        }

        /// <summary>
        /// Decrypts the file and returns its text, read with the standard encoding, instead of a
        /// deserialized object.
        /// </summary>
        public bool Entschluesseln(string verschluesselteDatei, out string content, out string err)
        {
            content = string.Empty;

            string datei;
            try
            {
                datei = Path.Combine(Path.GetTempPath(), Helper.GetRandomTempFileName());
            }
            catch (Exception e)
            {
                err = "Das Entschlüsseln der Datei ist nicht möglich! " + e.Message;
                return false;
            }

            // Datei mit dem verschlüsselten Inhalt einlesen und in Datei mit entschlüsselten Inhalt speichern
            if (!AesCrypt.EntschluessleDatei(verschluesselteDatei, datei, out err))
            {
                err = "Das Entschlüsseln der Datei \"" + verschluesselteDatei + "\" ist nicht möglich! " + err;
                return false;
            }

            try
            {
                content = File.ReadAllText(datei, DakotaConstant.StandardEncoding);
            }
            catch (Exception e)
            {
                err = "Das Lesen der Datei \"" + datei + "\" ist nicht möglich! " + e.Message;
                return false;
            }
            finally
            {
                // The finally block deletes the temp file whether reading succeeded or not.
                Helper.FileDelete(datei);
            }

            return true;
        }

        /// <summary>
        /// Speichert das XML-Objekt in eine mit AES verschlüsselte XML-Datei.
        /// </summary>
        /// <param name="type">Der Typ des Objekts das in die verschlüsselte XML-Datei gespeichert werden soll.</param>
        /// <param name="xmlObjekt">Das Objekt das in die verschlüsselte XML-Datei gespeichert werden soll.</param>
        /// <param name="verschluesselteDatei">Der Dateiname der verschlüsselten XML-Datei.</param>
        /// <param name="err">Die Fehlerausgabe.</param>
        /// <returns>True bei Erfolg, ansonsten False.</returns>
        public bool Verschluesseln(Type type, object xmlObjekt, string verschluesselteDatei, out string err)
        {
            // The object is first written to a plaintext temp file because AesCrypt works file to
            // file. That file is then encrypted into the target.
            string datei;
            try
            {
                datei = Path.Combine(Path.GetTempPath(), Helper.GetRandomTempFileName());
            }
            catch (Exception e)
            {
                err = "Das Verschlüsseln der Datei ist nicht möglich! " + e.Message;
                return false;
            }

            // Das Objekt in eine XML-Datei serialisieren
            XmlHelper xmlHelper = new(Helper);
            if (!xmlHelper.WriteFile(datei, type, xmlObjekt, out err))
            {
                // WriteFile may already have created the file, so it is removed on failure too.
                Helper.FileDelete(datei);
                // Die Fehlermeldung wird in WriteFile gesetzt
                return false;
            }

            // Datei mit dem unverschlüsselten Inhalt einlesen und in die Zieldatei speichern
            if (!AesCrypt.VerschluessleDatei(datei, verschluesselteDatei, out err))
            {
                // err is filled by AesCrypt, so its message is kept and prefixed here.
                err = "Das Verschlüsseln der Datei ist nicht möglich! " + err;
                Helper.FileDelete(datei);
                return false;
            }

            // The plaintext copy is removed once the encrypted target has been written.
            Helper.FileDelete(datei);
            return true;
        }
    }
}
