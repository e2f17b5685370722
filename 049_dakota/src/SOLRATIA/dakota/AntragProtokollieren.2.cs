/*
 * Writes one summary log entry for a certificate application into the log kept in the active
 * certificate's directory. It copies the entry limits from the global configuration when that
 * configuration is present, and otherwise keeps the log's own defaults. It then reads all existing
 * entries and looks for one of type AnfordZertifikat with the same application Id and directory.
 * If one is found, its Guid is reused for the entry being written. A failed write is only logged
 * as a warning and is not passed back to the caller.
 */
using System;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.UebertragungCore;
using static SOLRATIA.dakota.FunktionenCore.ProgrammGlobal;
using static SOLRATIA.dakota.Konstanten.Konstanten;
using static SOLRATIA.dakota.Konstanten.Konstanten.eXTra;


namespace SOLRATIA.dakota
{
    using static DakotaGui;


    public partial class DakotaGui
    {
        /// <summary>
        /// Has no state of its own. Each call builds a fresh Protokoll instance for the certificate
        /// directory it is given.
        /// </summary>
        public class AntragProtokollieren
        {



            #region Methoden - ProtokolliereZertifizierungsAntrag

            /// <summary>
            /// Dient zum protokollieren von Akionen im Kurzprotokoll.
            /// </summary>
            /// <param name="aktion">Aktion</param>
            /// <param name="aktivesZertifikat">Aktives Zertifikat</param>
            /// <param name="guidDesProtokollEintrags">Guid des Protokolleintrags; wird durch die Guid eines vorhandenen Eintrags zur Id ersetzt.</param>
            /// <param name="information">Error-Information (falls vorhanden).</param>
            /// <param name="aktionErfolgreichAusgefuehrt">Gibt an, ob die Aktion erfolgreich ausgeführt wurde.</param>
            public void ProtokolliereZertifizierungsAntrag(Konstanten.Konstanten.AktionEnum aktion, Zertifikat aktivesZertifikat, string guidDesProtokollEintrags,
                string information, bool aktionErfolgreichAusgefuehrt)
            {
                //--------------------------------------------------------------------------------------
                //  Protokoll
                //--------------------------------------------------------------------------------------
                var prot = new Protokoll.Protokoll(aktivesZertifikat.ZertifikatsVerzeichnis);

                // Each level of the configuration chain is checked for null. If any level is
                // missing, the three limit settings below are not assigned and the Protokoll keeps
                // whatever values it started with.
                if (KonfigurationGesamt != null
                    && KonfigurationGesamt.Allgemein != null
                    && KonfigurationGesamt.Allgemein.Optionen != null)
                {
                    prot.ProtokolleintraegeBegrenzen = KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen;
                    prot.MaximaleAnzahlProtokolleintraege = KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl;
                    prot.RestAnzahlProtokolleintraege = KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl;
                }

                //--------------------------------------------------------------------------------------
                //  alle Protokolleinträge zur Id laden
                //--------------------------------------------------------------------------------------
                string fehler;
                // The error text returned here is not checked. A read failure only matters if it
                // leaves the collection null, in which case the passed Guid is used unchanged.
                var protokolleintragCollection = prot.AlleProtokolleintraegeLesen(out fehler);

                if (protokolleintragCollection != null)
                {
                    foreach (var protokolleintrag in protokolleintragCollection)
                    {
                        // Id and directory are compared ordinal and case-insensitive, so "ABC" and
                        // "abc" count as the same application.
                        if (protokolleintrag.DateiTyp == DateiTypEnum.AnfordZertifikat &&
                            string.Compare(protokolleintrag.Id, aktivesZertifikat.ZertifizierungsAntrag.Id, StringComparison.OrdinalIgnoreCase) == 0 &&
                            string.Compare(protokolleintrag.ZertifikatsVerzeichnis, aktivesZertifikat.ZertifikatsVerzeichnis, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // This overwrites the parameter, so the entry below carries the Guid
                            // of the existing entry. The break means the first match in read order
                            // wins when there are several.
                            guidDesProtokollEintrags = protokolleintrag.Guid;
                            break;
                        }
                    }
                }

                // Zeitpunkt is local time, and Dateiname is a fixed label. Information is trimmed
                // only at its end, and null or empty input is passed on unchanged.
                var protEintrag = new SOLRATIA.dakota.Protokoll.Protokoll.ProtokollEintrag
                {
                    Guid = guidDesProtokollEintrags, //system
                    Zeitpunkt = System.DateTime.Now, //system
                    Id = aktivesZertifikat.ZertifizierungsAntrag.Id,
                    ZertifikatsVerzeichnis = aktivesZertifikat.ZertifikatsVerzeichnis,
                    Dateiname = "Zertifizierungsantrag",
                    DateiTyp = DateiTypEnum.AnfordZertifikat,
                    Aktion = aktion,
                    AktionErfolgreichAusgefuehrt = aktionErfolgreichAusgefuehrt,
                    Information = (!string.IsNullOrEmpty(information) ? information.TrimEnd() : information),
                    UebertragungsArt = UebertragungsArtEnum.KeineUebertragung,
                    eXTraServer = eXTraServerTyp.Zertifizierungsantrag,
                    AuftragsNr = aktivesZertifikat.ZertifizierungsAntrag.AuftragsNummer,
                    VerschluesselungsVerfahren = aktivesZertifikat.ZertifizierungsAntrag.VerschluesselungsVerfahren
                };

                // The same fehler variable is reused for the write. Only a result other than Ok
                // triggers the warning; the caller gets no return value either way.
                if (prot.ProtokolleintragSchreiben(protEintrag, out fehler) != Protokoll.Protokoll.ErgebnisEnum.Ok)
                {
                    ProgrammLogger.Warn(fehler);
                }
            }

            #endregion
        }
    }
}
