/*
 * Reads one fixed-width record into up to eight string properties, with a layout chosen by the
 * version string passed to the constructor. Versions "02" to "06" use a 71-character layout of
 * seven fields, and any other value, including null, uses a 33-character layout of four fields.
 * The constructor registers the chosen fields with a CFeld helper, checks the line length and
 * where the last field ends, stores the helper, and then runs each field's setter, which reads the
 * value by name and index. Properties whose field is not in the chosen layout stay null.
 */
using System;
using Solratia.svnet.Baustein.BausteinGemeinsam;
using Solratia.svnet.Feld;

namespace Solratia.svnet.BausteinSub
{
    public class DBUVUV : UnterBauStein
    {
        public string UvGrund { get; private set; }
        public string BbnrUv { get; private set; }
        public string MitgliedsNr { get; private set; }
        public string BbnrGts { get; private set; }
        public string GtStelle { get; private set; }
        public string UvEntgelt { get; private set; }
        public string ArbeitsStunden { get; private set; }
        public string Reserve { get; private set; }

        /// <summary>
        /// Throws ArgumentException for a null or empty line, for a line shorter than the chosen
        /// layout, or when the last registered field does not end at Laenge.
        /// </summary>
        public DBUVUV(string zeile, int offset, int index, string dsmeVersion)
        {
            SteinTyp = UnterBauSteinTyp.DBUV;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) +
                                            "\" darf nicht leer sein!");
            }

            OffSet = offset;
            MaxAnzahl = index + 1;
            // Anzahl starts at 0 and is raised by SetUvGrund when that field has a value.
            Anzahl = 0;

            Zeile = zeile;

            var cFeldHelper = new CFeld(Zeile, OffSet, MaxAnzahl);

            //Ab DSMeE-Version 2
            if (dsmeVersion == "02" || dsmeVersion == "03" || dsmeVersion == "04" ||
                dsmeVersion == "05" || dsmeVersion == "06")
            {
                // Fields in this branch run back to back from position 1 to 71, and each
                // definition gives start, end and length, with length equal to end minus start
                // plus one; the lengths 3+15+20+15+8+6+4 add up to 71.
                Laenge = 71;

                cFeldHelper.Add(new CFeld.Feld(1, 3, 3, CFeld.Feld.DatenTyp.AlphaNumerisch,
                                                CFeld.Feld.ArtTyp.Mussangabe,
                                                "UVGD",
                                                SetUvGrund,
                                                BauSteinTyp.Ohne));

                cFeldHelper.Add(new CFeld.Feld(4, 18, 15, CFeld.Feld.DatenTyp.AlphaNumerisch,
                                                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                                                "BBNRUV",
                                                SetBbnrUv,
                                                BauSteinTyp.Ohne));

                cFeldHelper.Add(new CFeld.Feld(19, 38, 20, CFeld.Feld.DatenTyp.AlphaNumerisch,
                                                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                                                "MNR",
                                                SetMitgliedsNr,
                                                BauSteinTyp.Ohne));

                cFeldHelper.Add(new CFeld.Feld(39, 53, 15, CFeld.Feld.DatenTyp.AlphaNumerisch,
                                                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                                                "BBNRGT",
                                                SetBbnrGts,
                                                BauSteinTyp.Ohne));

                cFeldHelper.Add(new CFeld.Feld(54, 61, 8, CFeld.Feld.DatenTyp.AlphaNumerisch,
                                                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                                                "GTST",
                                                SetGtStelle,
                                                BauSteinTyp.Ohne));

                cFeldHelper.Add(new CFeld.Feld(62, 67, 6, CFeld.Feld.DatenTyp.Numerisch,
                                                CFeld.Feld.ArtTyp.Mussangabe,
                                                "UVEG",
                                                SetUvEntgelt,
                                                BauSteinTyp.Ohne));
                
                // Positions 68 to 71 are read as numeric ARBSTD only for "02"; for "03" to "06"
                // the same four positions are read as alphanumeric RESERVE, so ArbeitsStunden
                // stays null and Reserve is set instead.
                switch (dsmeVersion)
                {
                    case "02":
                        cFeldHelper.Add(new CFeld.Feld(68, 71, 4, CFeld.Feld.DatenTyp.Numerisch,
                                                        CFeld.Feld.ArtTyp.Mussangabe,
                                                        "ARBSTD",
                                                        SetArbeitsStunden,
                                                        BauSteinTyp.Ohne));
                        break;
                    case "03":
                    case "04":
                    case "05":
                    case "06":
                        cFeldHelper.Add(new CFeld.Feld(68, 71, 4, CFeld.Feld.DatenTyp.AlphaNumerisch,
                                                        CFeld.Feld.ArtTyp.Mussangabe,
                                                        "RESERVE",
                                                        SetReserve,
                                                        BauSteinTyp.Ohne));
                        break;
                }
            }
            else
            {
                // Any version outside "02" to "06" lands here. This layout has no UVGD, BBNRUV or
                // MNR field, so SetUvGrund never runs and Anzahl stays 0, and positions 1 to 33
                // hold BBNRGT, GTST, UVEG and ARBSTD.
                Laenge = 33;
                cFeldHelper.Add(new CFeld.Feld(1, 15, 15, CFeld.Feld.DatenTyp.AlphaNumerisch,
                                                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                                                "BBNRGT",
                                                SetBbnrGts,
                                                BauSteinTyp.Ohne));

                cFeldHelper.Add(new CFeld.Feld(16, 23, 8, CFeld.Feld.DatenTyp.AlphaNumerisch,
                                                CFeld.Feld.ArtTyp.MussangabeBedingungen,
                                                "GTST",
                                                SetGtStelle,
                                                BauSteinTyp.Ohne));

                cFeldHelper.Add(new CFeld.Feld(24, 29, 6, CFeld.Feld.DatenTyp.Numerisch,
                                                CFeld.Feld.ArtTyp.Mussangabe,
                                                "UVEG",
                                                SetUvEntgelt,
                                                BauSteinTyp.Ohne));

                cFeldHelper.Add(new CFeld.Feld(30, 33, 4, CFeld.Feld.DatenTyp.Numerisch,
                                                CFeld.Feld.ArtTyp.Mussangabe,
                                                "ARBSTD",
                                                SetArbeitsStunden,
                                                BauSteinTyp.Ohne));
            }

            // Only a minimum is enforced, so a longer line is accepted; for example, a
            // 50-character line passes the 33-character layout but throws for the 71-character
            // one.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }
            // Checks the field tables above: the last added field must end at Laenge, which is 71
            // or 33, so editing a position in one branch without also changing its Laenge throws
            // here.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) +
                                            "\" ist falsch definiert");
            }

            // Stored before the setter loop because each setter reads through CFeldHelper. The
            // setters run in registration order, so in the 71-character layout SetUvGrund runs
            // first.
            CFeldHelper = cFeldHelper;
            foreach (var field in cFeldHelper.Felder)
            {
                field.Setter(field.Name, index);
            }
        }

        /// <summary>
        /// Counts the entry when the reason field is non-empty, so a filled record ends with
        /// Anzahl 1.
        /// </summary>
        private void SetUvGrund(string name, int index)
        {
            UvGrund = CFeldHelper.GetFieldValueToString(name, index);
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
            // The value is kept as the string returned by the helper, also for fields defined as
            // numeric such as UVEG and ARBSTD.
            UvEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitsStunden(string name, int index)
        {
            ArbeitsStunden = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve(string name, int index)
        {
            // Only registered for versions "03" to "06"; for any other version Reserve stays null.
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
