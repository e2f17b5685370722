using System;
using System.Collections.Generic;
using C1.Win.C1FlexGrid;
using Solratia.dakota.Datentypen;
using Solratia.dakota.Enumeration;
using Solratia.dakota.Views;

namespace Solratia.dakota
{
    /// <summary>
    /// Diese Klasse enthält die Methoden für das Beantragen eines Zertifikates.
    /// </summary>
    public class ZertifikatBeantragen
    {
        /// <summary>
        /// lfd. Nummer (GUID) der Zertifikatsbeantragung
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// Sind die ZBDaten geändert worden?
        /// </summary>
        public bool DatenGeaendert
        {
            // Write-only from outside the class; nothing in this class reads it.
            private get;
            set;
        }

        /// <summary>
        /// Wurden die Daten beim letzten Antrag vom Anwender eingegeben?
        /// </summary>
        public bool DatenVonAnwenderDat { get; set; }

        /// <summary>
        /// Wurden die einzgegebenen Daten noch nicht importiert?
        /// </summary>
        public bool DatenVonZertifikat { get; set; }

        /// <summary>
        /// Beinhaltet das Zertifikat.
        /// </summary>
        public Zertifikat Zertifikat { get; set; }

        /// <summary>
        /// Soll im Fehlerfall der Ersatzversand gestartet werden?
        /// </summary>
        public bool SendeImFehlerfallAlternativ { get; set; }

        /// <summary>
        /// Standard(Nicht-SMTP)-Verfahren für den Ersatzversand?
        /// </summary>
        public bool ErsatzverfahrenSmtp { get; set; }

        /// <summary>
        /// Standard(Nicht-MAPI)-Verfahren für den Ersatzversand?
        /// </summary>
        public bool ErsatzverfahrenMapi { get; set; }

        /// <summary>
        /// Gibt an, welches Antragsformular angezeigt bzw. bearbeitet werden soll
        /// </summary>
        public RequestSection FormularIndex { get; set; }

        /// <summary>
        /// Enthält alle relevanten Antragsformulare.
        /// </summary>
        public List<AntragsFormular> AntragsFormulare { get; set; }

        /// <summary>
        /// Einstellungsdaten für SMTP und Mapi bei alternative Antragsversand.
        /// Müssen public bleiben, sonst werden die Eigenschaften "Host" und "Port" der Klasse bei der Serialisierung übergangen (Grund unbekannt).
        /// </summary>
        public Smtp ErsatzverfahrenSmtpEinstellungen { get; set; }

        /// <summary>
        /// Einstellungsdaten für SMTP und Mapi bei alternative Antragsversand.
        /// </summary>
        public Mapi ErsatzverfahrenMapiEinstellungen { get; set; }

        /// <summary>
        /// Bis wann kann es eine Folgeantragsmöglichkeit geben?
        /// </summary>
        public DateTime? ZertifikatKopieGueltigBis
        {
            // Read only by IsFolgeAntrag. A null value means no expiry limit for the copy.
            private get;
            set;
        }

        /// <summary>
        /// PRGAL01: Wurden im Antragsdialog die Daten eines gültigen Zertifikates geladen???
        /// 
        ///   FP/GUI-Sonderfall (s. PRGAL09) muss erkannt werden.
        /// </summary>
        public bool IsFolgeAntrag
        {
            // A follow-up request needs IdKopie, a loaded certificate configuration with an active
            // certificate and a non-empty list, an unexpired copy, and IdKopie equal, ignoring
            // case, to the current certificate's Id.
            get
            {
                if (string.IsNullOrWhiteSpace(IdKopie))
                {
                    return false;
                }

                if (FunktionenCore.KonfigurationGesamt.Zertifikate == null)
                {
                    return false;
                }

                if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
                {
                    return false;
                }

                if (FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe == null)
                {
                    return false;
                }

                if (FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0)
                {
                    return false;
                }

                // A copy whose validity ended before now no longer allows a follow-up request.
                if (ZertifikatKopieGueltigBis != null && ZertifikatKopieGueltigBis.HasValue && ZertifikatKopieGueltigBis < DateTime.Now)
                {
                    return false;
                }

                // Zertifikat and its Antrag must not be null here, and the Antrag must be a
                // ZertifikatsDaten, or the cast or access throws.
                if (string.Compare(IdKopie, ((ZertifikatsDaten)Zertifikat.Antrag).Id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }

                // PRGAL09ff
                if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramKind.Batch &&
                    FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.Forderpruefung &&
                    ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag).CertificateStatus == Crypt.CertificateStatus.Gültig)
                {
                    // Compares the copy ID with the ID of the valid active certificate.
                    return string.Compare(IdKopie, ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag).Id, StringComparison.OrdinalIgnoreCase) == 0;
                }

                return false;
            }
        }

        /// <summary>
        /// Falls das aktuelle Zertifikat nicht die Quelle vom Folgeantrag ist, wird die ID der Quelle in dieser Property gespeichert.
        /// </summary>
        public string IdKopie
        {
            // Set from outside but read only by IsFolgeAntrag; an empty or whitespace value means
            // no follow-up request.
            private get;
            set;
        }

        /// <summary>
        /// Schlüssel des per OSTC verschickten Antrags.
        /// </summary>
        public string OstcRequestSchluessel { get; set; }

        /// <summary>
        /// Im Fehlerfall wird hier aufgezeichnet, ob schon ein alternativer Antragsversand durchgeführt wurde.
        /// </summary>
        public bool ZertifizierungsAnfrageAlternativVersandt { get; set; }
    }
}
