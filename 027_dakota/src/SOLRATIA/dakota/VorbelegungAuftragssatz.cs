/*
 * Holds default values for an order record, read from section AUF of a configuration file into ten
 * string properties. GetAuf first checks that the file exists and is readable, then reads each key
 * in a fixed order and stops at the first reader error. Properties are set one at a time, so after
 * a failure the earlier ones hold new values and the later ones keep what they held before.
 */
using System;
using Solratia.dakota.Datentypen;
namespace Solratia.dakota
{
    public class VorbelegungAuftragssatz
    {
        /// <summary>
        /// Supplies the existence check and the read helpers.
        /// </summary>
        private readonly Konfiguration konfiguration;

        /// <summary>
        /// Each property is set only by GetAuf and stays null until that call reaches its key.
        /// </summary>
        public string Version { get; private set; }

        public string VerfahrenKennung { get; private set; }

        public string TransferNummer { get; private set; }

        public string Empfaenger { get; private set; }

        public string PhysikalischerEmpfaenger { get; private set; }

        public string Zeichensatz { get; private set; }

        public string Komprimierung { get; private set; }

        public string PhysikalischerDateiname { get; private set; }

        public string DateiBezeichnunng { get; private set; }

        public string DateifolgeNummer { get; private set; }

        public VorbelegungAuftragssatz(Konfiguration konfiguration)
        {
            this.konfiguration = konfiguration;
        }

        /// <summary>
        /// Some key names differ from the property names: EMPFAENGER_NUTZER fills Empfaenger,
        /// DATEINAME_PHYSIKALISCH fills PhysikalischerDateiname and DATEIFOLGENUMMER fills
        /// DateifolgeNummer.
        /// </summary>
        public bool GetAuf(string file, out string err)
        {
            // The file is passed by ref, so the path the existence check settles on is used for
            // every read and in error messages.
            if(!konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.AccessType.Lesen))
            {
                err = String.Format(DakotaConstant.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                return false;
            }

            // Every failed read is expanded with the file name by GetErr before returning.
            this.Version = konfiguration.LeseWert(file, "AUF", "VERSION", out err);
            if(!String.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(file, err);
                return false;
            }

            this.VerfahrenKennung = konfiguration.LeseWert(file, "AUF", "VERFAHREN_KENNUNG", out err);
            if(!String.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(file, err);
                return false;
            }

            this.TransferNummer = konfiguration.LeseWert(file, "AUF", "TRANSFER_NUMMER", out err);
            if(!String.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(file, err);
                return false;
            }

            this.Empfaenger = konfiguration.LeseWert(file, "AUF", "EMPFAENGER_NUTZER", out err);
            if(!String.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(file, err);
                return false;
            }

            this.PhysikalischerEmpfaenger = konfiguration.LeseWert(file, "AUF", "EMPFAENGER_PHYSIKALISCH", out err);
            if(!String.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(file, err);
                return false;
            }

            this.Zeichensatz = konfiguration.LeseWert(file, "AUF", "ZEICHENSATZ", out err);
            if(!String.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(file, err);
                return false;
            }

            this.Komprimierung = konfiguration.LeseWert(file, "AUF", "KOMPRIMIERUNG", out err);
            if(!String.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(file, err);
                return false;
            }

            this.PhysikalischerDateiname = konfiguration.LeseWert(file, "AUF", "DATEINAME_PHYSIKALISCH", out err);
            if(!String.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(file, err);
                return false;
            }

            this.DateiBezeichnunng = konfiguration.LeseWert(file, "AUF", "DATEI_BEZEICHNUNG", out err);
            if(!String.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(file, err);
                return false;
            }

            this.DateifolgeNummer = konfiguration.LeseWert(file, "AUF", "DATEIFOLGENUMMER", out err);
            if(!String.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(file, err);
                return false;
            }

            // True means all ten keys were read without a reader error; empty values are accepted
            // as they are.
            return true;
        }
    }
}
