using System;
using System.Linq;
using SOLRATIA.svnet.Baustein;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.BausteinSub
{
    /// <summary>
    /// Baustein des Datensatzes für die Unterbausteine, Unterbaustein Ausführungen des Unfallversicherungsträgers(UV)
    /// DBUVUV für das Verfahren UV(Unfallversicherungsverfahren)
    /// </summary>
    public class DBUVUV : UnterBauStein
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBUVUV"/> Klasse.
        /// Ermöglicht Daten/Inhalt in der Unterbaustein Ausführung des Unfallversicherungsträgers(UV)(DBUVUV) abzulegen und wieder auszulesen
        /// Wird für das Verfahren UV(Unfallversicherungsverfahren) benötigt
        /// </summary>
        /// <param name="zeile">Schnittstellenzeile, zu übergebenden Schnittstellenpuffer für den Unterbaustein-Datensatz</param>
        /// <param name="offset">Index Nummer des Beginn der Schnittstellenzeile(0, -1)</param>
        /// <param name="index">Für die Schleife der Arrays, starten normalerweise bei 0</param>
        /// <param name="dsmeVersion">Version des übergebenen DSME, für das Verfahren UV, welche DSME Version beinhaltet dieser Baustein(02, 03)</param>
        public DBUVUV(string zeile, int offset, int index, string dsmeVersion)
        {
            SteinTyp = UnterBauSteinTyp.DBUV;
            // Null and empty buffers are rejected here, before any layout is built. Shorter
            // non-empty buffers are caught by the length check further down.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            }

            // Start
            OffSet = offset;
            // MaxAnzahl is one more than the index, so index 0 gives a capacity of 1.
            MaxAnzahl = index + 1;
            // Anzahl starts at 0. SetUvGrund may raise it to 1.
            Anzahl = 0;
            Zeile = zeile;
            var h = new CFeld(Zeile, OffSet, MaxAnzahl);
            // Versions "02" and "03" use the long 71-character layout, which adds UV-specific
            // fields in front. Any other version string, including null, falls back to the short
            // 33-character layout.
            if (dsmeVersion == "02" || dsmeVersion == "03")
            {
                Laenge = 71;
                // Start and end positions are inclusive and the width must equal end minus start
                // plus one. For example, 4 to 18 gives 15 characters, and 19 to 38 gives 20.
                h.Add(new CFeld.Feld(1, 3, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "UVGD", SetUvGrund, BausteinGemeinsam.BauSteinTyp.Ohne));
                h.Add(new CFeld.Feld(4, 18, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRUV", SetBbnrUv, BausteinGemeinsam.BauSteinTyp.Ohne));
                h.Add(new CFeld.Feld(19, 38, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MNR", SetMitgliedsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
                h.Add(new CFeld.Feld(39, 53, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRGT", SetBbnrGts, BausteinGemeinsam.BauSteinTyp.Ohne));
                h.Add(new CFeld.Feld(54, 61, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GTST", SetGtStelle, BausteinGemeinsam.BauSteinTyp.Ohne));
                h.Add(new CFeld.Feld(62, 67, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "UVEG", SetUvEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                switch (dsmeVersion)
                {
                    case "02":
                        // Positions 68 to 71 mean different things by version. In "02" they hold
                        // numeric working hours, and in "03" the same four characters are an
                        // alphanumeric reserve field. So for "03" ArbeitsStunden stays unset, and
                        // for "02" Reserve stays unset.
                        h.Add(new CFeld.Feld(68, 71, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARBSTD", SetArbeitsStunden, BausteinGemeinsam.BauSteinTyp.Ohne));
                        break;
                    case "03":
                        h.Add(new CFeld.Feld(68, 71, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve, BausteinGemeinsam.BauSteinTyp.Ohne));
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // In the short layout BBNRGT starts at position 1 and there are no UvGrund, BbnrUv
                // or MitgliedsNr fields. Those properties stay unset.
                Laenge = 33;
                h.Add(new CFeld.Feld(1, 15, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRGT", SetBbnrGts, BausteinGemeinsam.BauSteinTyp.Ohne));
                h.Add(new CFeld.Feld(16, 23, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GTST", SetGtStelle, BausteinGemeinsam.BauSteinTyp.Ohne));
                h.Add(new CFeld.Feld(24, 29, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "UVEG", SetUvEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                h.Add(new CFeld.Feld(30, 33, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARBSTD", SetArbeitsStunden, BausteinGemeinsam.BauSteinTyp.Ohne));
            }

            // The buffer may be longer than the layout but never shorter. For version "02" or "03"
            // that means at least 71 characters, and for any other version at least 33.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            // The last field's StelleBis must match Laenge. A field list that ends early or runs
            // past the record length is rejected before any value is read.
            if (Laenge != h.Felder.Last().StelleBis)
            {
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            }

            CFeldHelper = h;
            foreach (var f in h.Felder)
            {
                // Setters run in the order the fields were added, so UvGrund is read before the
                // others. Every setter reads through CFeldHelper, which must therefore be assigned
                // on the line above before this loop runs.
                f.Setter.Invoke(f.Name, index);
            }
        }
        private void SetUvGrund(string name, int index)
        {
            UvGrund = CFeldHelper.GetFieldValueToString(name, index);
            // Only a non-empty UvGrund counts as an entry. An empty field leaves Anzahl
            // unchanged.
            if (!string.IsNullOrEmpty(UvGrund))
            {
                Anzahl++;
            }
        }
        private void SetBbnrUv(string name, int index)
        {
            BbnrUv = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetMitgliedsNr(string name, int index)
        {
            MitgliedsNr = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetBbnrGts(string name, int index)
        {
            BbnrGts = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetGtStelle(string name, int index)
        {
            GtStelle = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetUvEntgelt(string name, int index)
        {
            UvEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArbeitsStunden(string name, int index)
        {
            ArbeitsStunden = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetReserve(string name, int index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets or sets the uv grund.
        /// </summary>
        public string UvGrund { get; private set; }

        /// <summary>
        /// Gets or sets the bbnr uv.
        /// </summary>
        public string BbnrUv { get; private set; }

        /// <summary>
        /// Gets or sets the mitglieds nr.
        /// </summary>
        public string MitgliedsNr { get; private set; }

        /// <summary>
        /// Gets or sets the bbnr GTS.
        /// </summary>
        public string BbnrGts { get; private set; }

        /// <summary>
        /// Gets or sets the gt stelle.
        /// </summary>
        public string GtStelle { get; private set; }

        /// <summary>
        /// Gets or sets the UV entgelt.
        /// </summary>
        public string UvEntgelt { get; private set; }

        /// <summary>
        /// Gets or sets the arbeits stunden.
        /// </summary>
        public string ArbeitsStunden { get; private set; }

        /// <summary>
        /// Gets or sets the reserve.
        /// </summary>
        public string Reserve { get; private set; }
    }
}
