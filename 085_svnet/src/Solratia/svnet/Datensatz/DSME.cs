/*
 * Parses one fixed-width DSME text line into typed properties and into the optional data blocks
 * that follow its fixed part. The constructor registers field descriptors (start, end, length,
 * type, obligation, name, setter) on a CFeld helper and reads the version number first. It then
 * picks a fixed-part length of 190 or 559 characters and adds the fields specific to that version.
 * Next it runs every field's setter in registration order; the block flag setters build DBME, DBNA
 * and the other block objects at offsets made of the fixed-part length plus the lengths of all
 * earlier blocks whose flags ended up true. Whatever text remains after the fixed part and all
 * present blocks goes to DBFE, so the order in which fields are added also fixes the order in
 * which blocks are read.
 */
using System;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Each instance works on one input line held in Zeile and one CFeld helper held in
    /// CFeldHelper; both are assigned before any setter runs, because the setters here read every
    /// value through CFeldHelper and the block setters cut their blocks out of Zeile.
    /// </summary>
    public class DSME: DatensatzGemeinsam
	{
		/// <summary>
		/// Assigned on every successful construction from the text left after the fixed part and
		/// all present blocks, so unlike the other block fields it is not left null by the
		/// constructor.
		/// </summary>
		public DBFE DBFE;
		/// <summary>
		/// Each block field from here on is only assigned when its flag character in the fixed part
		/// reads true, and stays null otherwise. The matching Has property is then overwritten with
		/// the block's KennungKorrekt, so a block object can exist while its Has flag is false;
		/// check the flag, not the field, before use.
		/// </summary>
		public DBME DBME;
		public DBNA DBNA;
		public DBGB DBGB;
		public DBAN DBAN;
		public DBEU DBEU;
		public DBUV DBUV;
		public DBKS DBKS;
		public DBSV DBSV;
		public DBVR DBVR;
		public DBRG DBRG;
		public DBSO DBSO;
		public DBKV DBKV;
		/// <summary>
		/// Only version 03 registers the MMBF flag at position 360, so this block can only be read
		/// for that version.
		/// </summary>
		public DBBF DBBF;
		/// <summary>
		/// Only versions 04, 05 and 06 register the MMBM flag, which sits at the same position 360
		/// that MMBF uses in version 03.
		/// </summary>
		public DBBM DBBM;

		public DSME(string zeile)
		{
            // SatzTyp is set before the empty check because every error message below formats it
            // through GetSatzTyp.
            SatzTyp = CDatensatz.DatenSatzTyp.DSME;
            MaxVersionNr = "06";

            // A null or empty line is rejected before any field is registered or read.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" darf nicht leer sein!");
            }
			Zeile = zeile;

            // Descriptors are added in ascending position, and the list order is also the order in
            // which their setters run later; the block offset logic depends on that order.
            var cFeldHelper = new CFeld(Zeile, 0);

            // Positions are 1-based and inclusive, and the third argument matches end minus start
            // plus one: 1..4 is four characters, 5..9 five, 10..24 fifteen.
            cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
            cFeldHelper.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal));
            cFeldHelper.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender));
            cFeldHelper.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger));
            // VERNR is the last header field added, which is why the version setter right below
            // reaches it as the final entry of Felder.
            cFeldHelper.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr));

            // Published to the CFeldHelper property before the first setter runs; every setter
            // shown in this class reads its value through that property.
            CFeldHelper = cFeldHelper;

            // Versionsnummer setzen gleich im ersten Schritt!
            cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].Setter("VERNR", 0);

            // The version decides the fixed-part length: 03 to 06 end at position 559, while any
            // other value, for example 02 or 07, falls back to the 190-character layout with no
            // version-specific fields at all.
            switch (VersionsNr)
            {
                // Quittung für die DSME zu verschiedenen Datensatzversionen hat verschiedene Satzlänge
                // Versionen 03, 04, 05, und 06
                case "06":
                case "05":
                case "04":
                case "03":

                    MinSatzLaenge = 559;
                    break;

                    // Default Version
                default:

                    // 190 is where RESERVE1, the last field shared by every version, ends; the
                    // consistency check below compares against exactly that.
                    MinSatzLaenge = 190;
                    break;
            }

            // Positions 42 to 190 are common to all versions and are added regardless of
            // VersionsNr.
            cFeldHelper.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung));
            cFeldHelper.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen));
            cFeldHelper.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl));
            cFeldHelper.Add(new CFeld.Feld(64, 75, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer));
            cFeldHelper.Add(new CFeld.Feld(76, 77, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VSTR", SetVersicherungstraeger));
            cFeldHelper.Add(new CFeld.Feld(78, 92, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "BBNRVU", SetBbnrVerursacher));
            cFeldHelper.Add(new CFeld.Feld(93, 112, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher));
            cFeldHelper.Add(new CFeld.Feld(113, 127, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRKK", SetBbnrKrankenkasse));
            cFeldHelper.Add(new CFeld.Feld(128, 147, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-KK", SetAktenzeichenKrankenkasse));
            cFeldHelper.Add(new CFeld.Feld(148, 162, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "BBNRAS", SetBbnrAbrechnungsStelle));
            // PERSGR and GD are registered as numeric fields but are stored through the string
            // getter.
            cFeldHelper.Add(new CFeld.Feld(163, 165, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PERSGR", SetPersonenGruppe));
            cFeldHelper.Add(new CFeld.Feld(166, 167, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GD", SetAbgabegrund));
            cFeldHelper.Add(new CFeld.Feld(168, 170, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SASC", SetStaatsAngehoerigkeit));
            // The one-character flags MMME through MMRG, plus MMSO and MMKV, carry their block
            // type as last argument; their setters decide whether a block follows and compute
            // where it starts.
            cFeldHelper.Add(new CFeld.Feld(171, 171, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMME", SetHasDBME, BausteinGemeinsam.BauSteinTyp.DBME));
            cFeldHelper.Add(new CFeld.Feld(172, 172, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));
            cFeldHelper.Add(new CFeld.Feld(173, 173, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMGB", SetHasDBGB, BausteinGemeinsam.BauSteinTyp.DBGB));
            cFeldHelper.Add(new CFeld.Feld(174, 174, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
            cFeldHelper.Add(new CFeld.Feld(175, 175, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMEU", SetHasDBEU, BausteinGemeinsam.BauSteinTyp.DBEU));
            cFeldHelper.Add(new CFeld.Feld(176, 176, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMUV", SetHasDBUV, BausteinGemeinsam.BauSteinTyp.DBUV));
            cFeldHelper.Add(new CFeld.Feld(177, 177, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKS", SetHasDBKS, BausteinGemeinsam.BauSteinTyp.DBKS));
            cFeldHelper.Add(new CFeld.Feld(178, 178, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSV", SetHasDBSV, BausteinGemeinsam.BauSteinTyp.DBSV));
            cFeldHelper.Add(new CFeld.Feld(179, 179, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMVR", SetHasDBVR, BausteinGemeinsam.BauSteinTyp.DBVR));
            cFeldHelper.Add(new CFeld.Feld(180, 180, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMRG", SetHasDBRG, BausteinGemeinsam.BauSteinTyp.DBRG));
            // KENNZUE, MMUEB and KENNZUP are optional single characters stored as strings and play
            // no part in block offsets.
            cFeldHelper.Add(new CFeld.Feld(181, 181, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KENNZUE", SetKennzUebergang));
            cFeldHelper.Add(new CFeld.Feld(182, 182, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "MMUEB", SetUebermittlungsWeg));
            cFeldHelper.Add(new CFeld.Feld(183, 183, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KENNZUP", SetKennzUnipostGeprueft));
            cFeldHelper.Add(new CFeld.Feld(184, 184, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSO", SetHasDBSO, BausteinGemeinsam.BauSteinTyp.DBSO));
            cFeldHelper.Add(new CFeld.Feld(185, 185, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KENNZSTA", SetKennzStatus));
            // The MMUE flag is stored by SetHasDBUE, which builds no block object for it.
            cFeldHelper.Add(new CFeld.Feld(186, 186, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMUE", SetHasDBUE, BausteinGemeinsam.BauSteinTyp.DBUE));
            cFeldHelper.Add(new CFeld.Feld(187, 188, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNRKP", SetVersionsNrKernPruefProgr));
            cFeldHelper.Add(new CFeld.Feld(189, 189, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKV", SetHasDBKV, BausteinGemeinsam.BauSteinTyp.DBKV));
            // RESERVE1 ends at 190, matching the fallback MinSatzLaenge chosen above.
            cFeldHelper.Add(new CFeld.Feld(190, 190, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1));

            // Hinzufügen von Datensatzversionsspezifischen Feldern
            switch (VersionsNr)
            {
                case "06":
                case "05":
                case "04":

                    // Versions 04 to 06 share positions 191 to 274 and 360 to 559; only the range
                    // 275 to 359 differs, handled by the inner switch.
                    cFeldHelper.Add(new CFeld.Feld(191, 210, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "DATUM-VERARBEITUNG", SetDatumVerarbeitung));
                    cFeldHelper.Add(new CFeld.Feld(211, 212, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2));
                    cFeldHelper.Add(new CFeld.Feld(213, 219, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", SetProduktId));
                    cFeldHelper.Add(new CFeld.Feld(220, 227, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", SetModifikationsId));
                    cFeldHelper.Add(new CFeld.Feld(228, 259, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId));
                    cFeldHelper.Add(new CFeld.Feld(260, 274, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ABSENDERNUMMER-RV", SetAbsenderRv));
                    // Version 06 splits 275..359 into DSID-UR (32), VO-ID (32) and RESERVE3 (21),
                    // while 05 and 04 keep it as one 85-character RESERVE3; 32 + 32 + 21 = 85, so
                    // MMBM stays at position 360 in every case.
                    switch (VersionsNr)
                    {
                        case "06":

                            cFeldHelper.Add(new CFeld.Feld(275, 306, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DSID-UR", SetDatensatzIdUrsprung));
                            cFeldHelper.Add(new CFeld.Feld(307, 338, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VO-ID", SetVorgangsId));
                            cFeldHelper.Add(new CFeld.Feld(339, 359, 21, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3));

                            break;

                        case "05":
                        case "04":
                        default:

                            cFeldHelper.Add(new CFeld.Feld(275, 359, 85, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3));
                            break;
                    }
                    // MMBM is registered after MMKV, so its setter runs after every other block
                    // flag has its final value and can sum all earlier blocks.
                    cFeldHelper.Add(new CFeld.Feld(360, 360, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMBM", SetHasDBBM, BausteinGemeinsam.BauSteinTyp.DBBM));
                    cFeldHelper.Add(new CFeld.Feld(361, 459, 99, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", SetReserve4));
                    // RESERVE5 ends at 559, which is the MinSatzLaenge chosen for versions 04 to
                    // 06.
                    cFeldHelper.Add(new CFeld.Feld(460, 559, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE5", SetReserve5));

                    break;

                // Version 03 keeps 191..259 like the later versions except that 211..212 is the
                // numeric NEVERNR, then has a 100-character RESERVE2 up to 359, the MMBF flag at
                // 360, and ends with RESERVE4 at 559; it has no RESERVE5 and no AbsenderRv.
                case "03":

                    cFeldHelper.Add(new CFeld.Feld(191, 210, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "DATUM-VERARBEITUNG", SetDatumVerarbeitung));
                    cFeldHelper.Add(new CFeld.Feld(211, 212, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NEVERNR", SetNebenversionsNr));
                    cFeldHelper.Add(new CFeld.Feld(213, 219, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PROD-ID", SetProduktId));
                    cFeldHelper.Add(new CFeld.Feld(220, 227, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MOD-ID", SetModifikationsId));
                    cFeldHelper.Add(new CFeld.Feld(228, 259, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId));
                    cFeldHelper.Add(new CFeld.Feld(260, 359, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2));
                    cFeldHelper.Add(new CFeld.Feld(360, 360, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMBF", SetHasDBBF, BausteinGemeinsam.BauSteinTyp.DBBF));
                    cFeldHelper.Add(new CFeld.Feld(361, 459, 99, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3));
                    cFeldHelper.Add(new CFeld.Feld(460, 559, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", SetReserve4));
                    break;
            }

            // The length check can only run after the layout is built, because MinSatzLaenge
            // depends on the version read from the header; a version 05 line of 300 characters
            // fails here with 559 in the message.
            if (Zeile.Length < MinSatzLaenge)
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" muss mindestens {MinSatzLaenge} Zeichen enthalten!");
            }

            // Die fest definierte Mindestsatzlänge muss mit dem StelleBis des letzten Feldes übereinstimmen
            // Sonst stimmen die ermittelten Feldpositionen nicht
            if(MinSatzLaenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                // For version 06 the last field is RESERVE5 with StelleBis 559, equal to
                // MinSatzLaenge; appending a field past 559 without raising MinSatzLaenge would
                // end up here.
                throw new ArgumentException($"Die Mindestsatzlänge des \"{GetSatzTyp(SatzTyp)}\" ist falsch definiert ({MinSatzLaenge} statt {cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis})");
            }

            CFeldHelper = cFeldHelper;

            // Alle Felder über das Prüfmodul setzen
            foreach (var item in cFeldHelper.Felder)
            {
                // Runs every setter in the order the fields were added, including the VERNR setter
                // a second time. The block flag setters rely on this order: when MMGB at 173 is
                // handled, HasDBME and HasDBNA already hold their final, Kennung-checked values.
                item.Setter(item.Name, 0);
            }

            // Den DBFE zusammensuchen
            if (zeile.Length > MinSatzLaenge)
            {
                // Sums the lengths of all blocks whose flag is still true after the Kennung check,
                // the same way the flag setters compute offsets; DBUV, DBRG and DBBF contribute a
                // second length term each.
                var dBsLaenge = 0;
                if (HasDBME)
                {
                    dBsLaenge += DBME.Laenge;
                }
                if (HasDBNA)
                {
                    dBsLaenge += DBNA.Laenge;
                }
                if (HasDBGB)
                {
                    dBsLaenge += DBGB.Laenge;
                }
                if (HasDBAN)
                {
                    dBsLaenge += DBAN.Laenge;
                }
                if (HasDBEU)
                {
                    dBsLaenge += DBEU.Laenge;
                }
                if (HasDBUV)
                {
                    dBsLaenge += (DBUV.Laenge + DBUV.LaengeUv);
                }
                if (HasDBKS)
                {
                    dBsLaenge += DBKS.Laenge;
                }
                if (HasDBSV)
                {
                    dBsLaenge += DBSV.Laenge;
                }
                if (HasDBVR)
                {
                    dBsLaenge += DBVR.Laenge;
                }
                if (HasDBRG)
                {
                    dBsLaenge += (DBRG.Laenge + DBRG.LaengeRg);
                }
                if (HasDBSO)
                {
                    dBsLaenge += DBSO.Laenge;
                }
                if (HasDBKV)
                {
                    dBsLaenge += DBKV.Laenge;
                }
                if (HasDBBF)
                {
                    dBsLaenge += (DBBF.Laenge + DBBF.LaengeBf);
                }
                if (HasDBBM)
                {
                    dBsLaenge += DBBM.Laenge;
                }
                // If the announced blocks claim more characters than the line holds, no substring
                // is taken and DbfeContainer keeps its earlier value.
                if (zeile.Length >= (MinSatzLaenge + dBsLaenge))
                {
                    // Substring takes a 0-based index, so 559 points at the first character after
                    // position 559 of the 1-based layout. With a version 06 line carrying only
                    // DBME and, say, DBME.Laenge 100, the remaining text starts at index 659 and
                    // runs to the end of the line.
                    DbfeContainer = zeile.Substring(MinSatzLaenge + dBsLaenge);
                }
            }
            // Called even when no remaining text was found, so DBFE is assigned whenever the
            // constructor returns normally.
            SetDBFE(DbfeContainer);
        }

		#region Setter
        /// <summary>
        /// Wraps whatever text is passed in; inside this class the constructor is its only caller.
        /// </summary>
        private void SetDBFE(string dbfeZeile)
        {
            DBFE = new DBFE(dbfeZeile);
        }

		/// <summary>
		/// The plain setters each receive their own field name from the constructor loop, read that
		/// field through CFeldHelper and store it; these two convert to int, the others in this
		/// region keep strings or booleans.
		/// </summary>
		private void SetFehlerKennzeichen(string name, int index)
		{
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
		}

		private void SetFehlerAnzahl(string name, int index)
		{
            FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
		}

		/// <summary>
		/// VSNR, BBNRVU and BBNRAS are registered as Pflichtangabe, AZ-VU and AZ-KK as Kannangabe;
		/// the setters store them the same way either way.
		/// </summary>
		private void SetVersicherungsnummer(string name, int index)
		{
            Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetVersicherungstraeger(string name, int index)
		{
            Versicherungstraeger = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetBbnrVerursacher(string name, int index)
		{
            BbnrVerursacher = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetAktenzeichenVerursacher(string name, int index)
		{
            AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetBbnrKrankenkasse(string name, int index)
		{
            BbnrKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetAktenzeichenKrankenkasse(string name, int index)
		{
            AktenzeichenKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetBbnrAbrechnungsStelle(string name, int index)
		{
            BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetPersonenGruppe(string name, int index)
		{
            PersonenGruppe = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetAbgabegrund(string name, int index)
		{
            Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SASC is the only field in the common part registered with MussangabeBedingungen.
		/// </summary>
		private void SetStaatsAngehoerigkeit(string name, int index)
		{
            StaatsAngehoerigkeit = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// DBME is the first block and starts right after the fixed part, so its offset is
		/// MinSatzLaenge itself; like DBUV and DBBM it also receives the version number.
		/// </summary>
		private void SetHasDBME(string name, int index)
		{
            HasDBME = CFeldHelper.GetFieldValueToBool(name, index);
            if(HasDBME)
            {
			    DBME = new DBME(Zeile, MinSatzLaenge, VersionsNr);

                // Nochmal die Kennung prüfen.
                HasDBME = DBME.KennungKorrekt;
            }
		}

		/// <summary>
		/// Every later block setter follows this pattern: start at MinSatzLaenge and add the length
		/// of each earlier block whose Has flag is true, in layout order. With DBME present and,
		/// say, DBME.Laenge 100 on a version 05 line, DBNA is read from index 659.
		/// </summary>
		private void SetHasDBNA(string name, int index)
		{
            HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBNA)
            {
                var checker = MinSatzLaenge;

                if (HasDBME)
                {
                    checker += DBME.Laenge;
                }
                DBNA = new DBNA(Zeile, checker);

                // Nochmal die Kennung prüfen.
                HasDBNA = DBNA.KennungKorrekt;
            }
		}

		/// <summary>
		/// The offset includes DBME and DBNA when present; a block whose Kennung check failed has
		/// its flag cleared and adds nothing.
		/// </summary>
		private void SetHasDBGB(string name, int index)
		{
            HasDBGB = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBGB)
            {
                var checker = MinSatzLaenge;

                if (HasDBME)
                {
                    checker += DBME.Laenge;
                }
                if (HasDBNA)
                {
                    checker += DBNA.Laenge;
                }
                DBGB = new DBGB(Zeile, checker);

                // Nochmal die Kennung prüfen.
                HasDBGB = DBGB.KennungKorrekt;
            }
		}

		/// <summary>
		/// Adds DBME, DBNA and DBGB when present.
		/// </summary>
		private void SetHasDBAN(string name, int index)
		{
            HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAN)
            {
                var checker = MinSatzLaenge;

                if (HasDBME)
                {
                    checker += DBME.Laenge;
                }
                if (HasDBNA)
                {
                    checker += DBNA.Laenge;
                }
                if (HasDBGB)
                {
                    checker += DBGB.Laenge;
                }
                DBAN = new DBAN(Zeile, checker);

                // Nochmal die Kennung prüfen.
                HasDBAN = DBAN.KennungKorrekt;
            }
		}

		/// <summary>
		/// Adds DBME through DBAN when present.
		/// </summary>
		private void SetHasDBEU(string name, int index)
		{
            HasDBEU = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBEU)
            {
                var checker = MinSatzLaenge;

                if (HasDBME)
                {
                    checker += DBME.Laenge;
                }
                if (HasDBNA)
                {
                    checker += DBNA.Laenge;
                }
                if (HasDBGB)
                {
                    checker += DBGB.Laenge;
                }
                if (HasDBAN)
                {
                    checker += DBAN.Laenge;
                }
                DBEU = new DBEU(Zeile, checker);

                // Nochmal die Kennung prüfen.
                HasDBEU = DBEU.KennungKorrekt;
            }
		}

		/// <summary>
		/// Adds DBME through DBEU; DBUV is built with the version number as well.
		/// </summary>
		private void SetHasDBUV(string name, int index)
		{
            HasDBUV = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBUV)
            {
                var checker = MinSatzLaenge;

                if (HasDBME)
                {
                    checker += DBME.Laenge;
                }
                if (HasDBNA)
                {
                    checker += DBNA.Laenge;
                }
                if (HasDBGB)
                {
                    checker += DBGB.Laenge;
                }
                if (HasDBAN)
                {
                    checker += DBAN.Laenge;
                }
                if (HasDBEU)
                {
                    checker += DBEU.Laenge;
                }
                DBUV = new DBUV(Zeile, checker, VersionsNr);

                // Nochmal die Kennung prüfen.
                HasDBUV = DBUV.KennungKorrekt;
		    }
		}

		/// <summary>
		/// First setter to count DBUV, using both Laenge and LaengeUv, the same two-part sum the
		/// DBFE search in the constructor uses.
		/// </summary>
		private void SetHasDBKS(string name, int index)
		{
            HasDBKS = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBKS)
            {
                var checker = MinSatzLaenge;

                if (HasDBME)
                {
                    checker += DBME.Laenge;
                }
                if (HasDBNA)
                {
                    checker += DBNA.Laenge;
                }
                if (HasDBGB)
                {
                    checker += DBGB.Laenge;
                }
                if (HasDBAN)
                {
                    checker += DBAN.Laenge;
                }
                if (HasDBEU)
                {
                    checker += DBEU.Laenge;
                }
                if (HasDBUV)
                {
                    checker += (DBUV.Laenge + DBUV.LaengeUv);
                }
                DBKS = new DBKS(Zeile, checker);

                // Nochmal die Kennung prüfen.
                HasDBKS = DBKS.KennungKorrekt;
            }
		}

		/// <summary>
		/// Adds DBME through DBKS, with DBUV counted as Laenge plus LaengeUv.
		/// </summary>
		private void SetHasDBSV(string name, int index)
		{
            HasDBSV = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBSV)
            {
                var checker = MinSatzLaenge;

                if (HasDBME)
                {
                    checker += DBME.Laenge;
                }
                if (HasDBNA)
                {
                    checker += DBNA.Laenge;
                }
                if (HasDBGB)
                {
                    checker += DBGB.Laenge;
                }
                if (HasDBAN)
                {
                    checker += DBAN.Laenge;
                }
                if (HasDBEU)
                {
                    checker += DBEU.Laenge;
                }
                if (HasDBUV)
                {
                    checker += (DBUV.Laenge + DBUV.LaengeUv);
                }
                if (HasDBKS)
                {
                    checker += DBKS.Laenge;
                }
                DBSV = new DBSV(Zeile, checker);

                // Nochmal die Kennung prüfen.
                HasDBSV = DBSV.KennungKorrekt;
            }
		}

		/// <summary>
		/// Adds DBME through DBSV.
		/// </summary>
		private void SetHasDBVR(string name, int index)
		{
            HasDBVR = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBVR)
            {
                var checker = MinSatzLaenge;

                if (HasDBME)
                {
                    checker += DBME.Laenge;
                }
                if (HasDBNA)
                {
                    checker += DBNA.Laenge;
                }
                if (HasDBGB)
                {
                    checker += DBGB.Laenge;
                }
                if (HasDBAN)
                {
                    checker += DBAN.Laenge;
                }
                if (HasDBEU)
                {
                    checker += DBEU.Laenge;
                }
                if (HasDBUV)
                {
                    checker += (DBUV.Laenge + DBUV.LaengeUv);
                }
                if (HasDBKS)
                {
                    checker += DBKS.Laenge;
                }
                if (HasDBSV)
                {
                    checker += DBSV.Laenge;
                }
                DBVR = new DBVR(Zeile, checker);

                // Nochmal die Kennung prüfen.
                HasDBVR = DBVR.KennungKorrekt;
		    }
		}

		/// <summary>
		/// Adds DBME through DBVR; DBRG's own LaengeRg only matters for the blocks read after it.
		/// </summary>
		private void SetHasDBRG(string name, int index)
		{
            HasDBRG = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBRG)
            {
                var checker = MinSatzLaenge;

                if (HasDBME)
                {
                    checker += DBME.Laenge;
                }
                if (HasDBNA)
                {
                    checker += DBNA.Laenge;
                }
                if (HasDBGB)
                {
                    checker += DBGB.Laenge;
                }
                if (HasDBAN)
                {
                    checker += DBAN.Laenge;
                }
                if (HasDBEU)
                {
                    checker += DBEU.Laenge;
                }
                if (HasDBUV)
                {
                    checker += (DBUV.Laenge + DBUV.LaengeUv);
                }
                if (HasDBKS)
                {
                    checker += DBKS.Laenge;
                }
                if (HasDBSV)
                {
                    checker += DBSV.Laenge;
                }
                if (HasDBVR)
                {
                    checker += DBVR.Laenge;
                }
                DBRG = new DBRG(Zeile, checker);

                // Nochmal die Kennung prüfen.
                HasDBRG = DBRG.KennungKorrekt;
            }
		}

		/// <summary>
		/// These three optional flags are kept as raw strings and do not affect any block offset.
		/// </summary>
		private void SetKennzUebergang(string name, int index)
		{
            KennzUebergang = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetUebermittlungsWeg(string name, int index)
		{
            UebermittlungsWeg = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetKennzUnipostGeprueft(string name, int index)
		{
            KennzUnipostGeprueft = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// MMSO sits at 184, after the non-block fields at 181 to 183, and its offset counts DBME
		/// through DBRG, with DBRG as Laenge plus LaengeRg.
		/// </summary>
		private void SetHasDBSO(string name, int index)
		{
            HasDBSO = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBSO)
            {
                var checker = MinSatzLaenge;

                if (HasDBME)
                {
                    checker += DBME.Laenge;
                }
                if (HasDBNA)
                {
                    checker += DBNA.Laenge;
                }
                if (HasDBGB)
                {
                    checker += DBGB.Laenge;
                }
                if (HasDBAN)
                {
                    checker += DBAN.Laenge;
                }
                if (HasDBEU)
                {
                    checker += DBEU.Laenge;
                }
                if (HasDBUV)
                {
                    checker += (DBUV.Laenge + DBUV.LaengeUv);
                }
                if (HasDBKS)
                {
                    checker += DBKS.Laenge;
                }
                if (HasDBSV)
                {
                    checker += DBSV.Laenge;
                }
                if (HasDBVR)
                {
                    checker += DBVR.Laenge;
                }
                if (HasDBRG)
                {
                    checker += (DBRG.Laenge + DBRG.LaengeRg);
                }
                DBSO = new DBSO(Zeile, checker);

                // Nochmal die Kennung prüfen.
                HasDBSO = DBSO.KennungKorrekt;
            }
		}

		/// <summary>
		/// KENNZSTA at 185 is stored as a string.
		/// </summary>
		private void SetKennzStatus(string name, int index)
		{
            KennzStatus = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Only the flag is stored; no block is created here.
		/// </summary>
		private void SetHasDBUE(string name, int index)
		{
            HasDBUE = CFeldHelper.GetFieldValueToBool(name, index);
		}

		/// <summary>
		/// VERNRKP is a two-character alphanumeric field kept as a string.
		/// </summary>
		private void SetVersionsNrKernPruefProgr(string name, int index)
		{
            VersionsNrKernPruefProgr = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// MMKV at 189 is handled after MMSO at 184, so the offset already includes DBSO when
		/// present.
		/// </summary>
		private void SetHasDBKV(string name, int index)
		{
            HasDBKV = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBKV)
            {
                var checker = MinSatzLaenge;

                if (HasDBME)
                {
                    checker += DBME.Laenge;
                }
                if (HasDBNA)
                {
                    checker += DBNA.Laenge;
                }
                if (HasDBGB)
                {
                    checker += DBGB.Laenge;
                }
                if (HasDBAN)
                {
                    checker += DBAN.Laenge;
                }
                if (HasDBEU)
                {
                    checker += DBEU.Laenge;
                }
                if (HasDBUV)
                {
                    checker += (DBUV.Laenge + DBUV.LaengeUv);
                }
                if (HasDBKS)
                {
                    checker += DBKS.Laenge;
                }
                if (HasDBSV)
                {
                    checker += DBSV.Laenge;
                }
                if (HasDBVR)
                {
                    checker += DBVR.Laenge;
                }
                if (HasDBRG)
                {
                    checker += (DBRG.Laenge + DBRG.LaengeRg);
                }
                if (HasDBSO)
                {
                    checker += DBSO.Laenge;
                }
                DBKV = new DBKV(Zeile, checker);

                // Nochmal die Kennung prüfen.
                HasDBKV = DBKV.KennungKorrekt;
            }
		}

		/// <summary>
		/// Registered only for version 03; sums every block from DBME through DBKV before building
		/// DBBF.
		/// </summary>
		private void SetHasDBBF(string name, int index)
		{
            HasDBBF = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBBF)
            {
                var checker = MinSatzLaenge;

                if (HasDBME)
                {
                    checker += DBME.Laenge;
                }
                if (HasDBNA)
                {
                    checker += DBNA.Laenge;
                }
                if (HasDBGB)
                {
                    checker += DBGB.Laenge;
                }
                if (HasDBAN)
                {
                    checker += DBAN.Laenge;
                }
                if (HasDBEU)
                {
                    checker += DBEU.Laenge;
                }
                if (HasDBUV)
                {
                    checker += (DBUV.Laenge + DBUV.LaengeUv);
                }
                if (HasDBKS)
                {
                    checker += DBKS.Laenge;
                }
                if (HasDBSV)
                {
                    checker += DBSV.Laenge;
                }
                if (HasDBVR)
                {
                    checker += DBVR.Laenge;
                }
                if (HasDBRG)
                {
                    checker += (DBRG.Laenge + DBRG.LaengeRg);
                }
                if (HasDBSO)
                {
                    checker += DBSO.Laenge;
                }
                if (HasDBKV)
                {
                    checker += DBKV.Laenge;
                }
                DBBF = new DBBF(Zeile, checker);

                // Nochmal die Kennung prüfen.
                HasDBBF = DBBF.KennungKorrekt;
            }
		}

		/// <summary>
		/// Registered only for versions 04 to 06; sums DBME through DBKV like SetHasDBBF. Both
		/// flags sit at position 360 and only one of them is registered per version.
		/// </summary>
		private void SetHasDBBM(string name, int index)
		{
            HasDBBM = CFeldHelper.GetFieldValueToBool(name, index);
            if(HasDBBM)
            {

                var checker = MinSatzLaenge;

                if (HasDBME)
                {
                    checker += DBME.Laenge;
                }
                if (HasDBNA)
                {
                    checker += DBNA.Laenge;
                }
                if (HasDBGB)
                {
                    checker += DBGB.Laenge;
                }
                if (HasDBAN)
                {
                    checker += DBAN.Laenge;
                }
                if (HasDBEU)
                {
                    checker += DBEU.Laenge;
                }
                if (HasDBUV)
                {
                    checker += (DBUV.Laenge + DBUV.LaengeUv);
                }
                if (HasDBKS)
                {
                    checker += DBKS.Laenge;
                }
                if (HasDBSV)
                {
                    checker += DBSV.Laenge;
                }
                if (HasDBVR)
                {
                    checker += DBVR.Laenge;
                }
                if (HasDBRG)
                {
                    checker += (DBRG.Laenge + DBRG.LaengeRg);
                }
                if (HasDBSO)
                {
                    checker += DBSO.Laenge;
                }
                if (HasDBKV)
                {
                    checker += DBKV.Laenge;
                }

		        // DBBM gets the version number in addition to the line and offset.
		        DBBM = new DBBM(Zeile, checker, VersionsNr);

                // Nochmal die Kennung prüfen.
                HasDBBM = DBBM.KennungKorrekt;
            }
		}

		/// <summary>
		/// RESERVE1 at 190 is read for every version.
		/// </summary>
		private void SetReserve1(string name, int index)
		{
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Filled only for versions 03 to 06; for the 190-character layout the property stays null.
		/// </summary>
		private void SetDatumVerarbeitung(string name, int index)
		{
		    DatumVerarbeitung = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// NEVERNR exists only in the version 03 layout.
		/// </summary>
		private void SetNebenversionsNr(string name, int index)
		{
		    NebenversionsNr = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// PROD-ID and MOD-ID are read for versions 03 to 06 from 213..219 and 220..227.
		/// </summary>
		private void SetProduktId(string name, int index)
		{
		    ProduktId = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetModifikationsId(string name, int index)
		{
		    ModifikationsId = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// DATENSATZ-ID at 228..259 is read for versions 03 to 06.
		/// </summary>
		private void SetDatensatzId(string name, int index)
		{
		    DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// DSID-UR and VO-ID are registered only for version 06.
		/// </summary>
		private void SetDatensatzIdUrsprung(string name, int index)
		{
		    DatensatzIdUrsprung = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetVorgangsId(string name, int index)
		{
		    VorgangsId = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// ABSENDERNUMMER-RV at 260..274 exists only for versions 04 to 06.
		/// </summary>
		private void SetAbsenderRv(string name, int index)
		{
		    AbsenderRv = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// This property holds different slices by version: 211..212 for 04 to 06, and 260..359
		/// with 100 characters for 03.
		/// </summary>
		private void SetReserve2(string name, int index)
		{
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Again version-dependent: 275..359 for 04 and 05, 339..359 for 06, 361..459 for 03.
		/// </summary>
		private void SetReserve3(string name, int index)
		{
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// 361..459 for versions 04 to 06, 460..559 for version 03.
		/// </summary>
		private void SetReserve4(string name, int index)
		{
            Reserve4 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// RESERVE5 is registered only for versions 04 to 06, at 460..559.
		/// </summary>
		private void SetReserve5(string name, int index)
		{
            Reserve5 = CFeldHelper.GetFieldValueToString(name, index);
		}
		#endregion

        #region Properties
        /// <summary>
        /// The setters above are the only writers of these properties within this class; a field
        /// not registered for the record's version leaves its property at the default, 0, false or
        /// null.
        /// </summary>
        public int FehlerKennzeichen { get; private set; }

		/// <summary>
		/// Read from the single character at position 63.
		/// </summary>
		public int FehlerAnzahl { get; private set; }

		public string Versicherungsnummer { get; private set; }

		public string Versicherungstraeger { get; private set; }

		public string BbnrVerursacher { get; private set; }

		public string AktenzeichenVerursacher { get; private set; }

		public string BbnrKrankenkasse { get; private set; }

		public string AktenzeichenKrankenkasse { get; private set; }

		public string BbnrAbrechnungsStelle { get; private set; }

		public string PersonenGruppe { get; private set; }

		public string Abgabegrund { get; private set; }

		public string StaatsAngehoerigkeit { get; private set; }

		/// <summary>
		/// Ends up as DBME.KennungKorrekt when the flag character reads true, so it can differ from
		/// the raw flag in the line.
		/// </summary>
		public bool HasDBME { get; private set; }

		public bool HasDBNA { get; private set; }

		public bool HasDBGB { get; private set; }

		public bool HasDBAN { get; private set; }

		public bool HasDBEU { get; private set; }

		public bool HasDBUV { get; private set; }

		public bool HasDBKS { get; private set; }

		public bool HasDBSV { get; private set; }

		public bool HasDBVR { get; private set; }
		
		public bool HasDBRG { get; private set; }

		public string KennzUebergang { get; private set; }

		public string UebermittlungsWeg { get; private set; }

		public string KennzUnipostGeprueft { get; private set; }

		public bool HasDBSO { get; private set; }

		public string KennzStatus { get; private set; }

		/// <summary>
		/// Holds only the raw flag; there is no matching block field.
		/// </summary>
		public bool HasDBUE { get; private set; }

		public string VersionsNrKernPruefProgr { get; private set; }

		public bool HasDBKV { get; private set; }

		/// <summary>
		/// Can only become true for version 03.
		/// </summary>
		public bool HasDBBF { get; private set; }

		/// <summary>
		/// Can only become true for versions 04 to 06.
		/// </summary>
		public bool HasDBBM { get; private set; }

		public string Reserve1 { get; private set; }

		/// <summary>
		/// Unlike most properties here, this one and NebenversionsNr have a public setter.
		/// </summary>
		public string DatumVerarbeitung { get; set; }

		/// <summary>
		/// Stays null unless the version is 03.
		/// </summary>
		public string NebenversionsNr { get; set; }

		public string ProduktId { get; private set; }

		public string ModifikationsId { get; private set; }

		public string DatensatzId { get; private set; }

		/// <summary>
		/// Stays null unless the version is 06, as does VorgangsId.
		/// </summary>
		public string DatensatzIdUrsprung { get; private set; }

		public string VorgangsId { get; private set; }

		/// <summary>
		/// Stays null for version 03 and for the 190-character layout.
		/// </summary>
		public string AbsenderRv { get; private set; }

		public string Reserve2 { get; private set; }

		public string Reserve3 { get; private set; }

		public string Reserve4 { get; private set; }

		/// <summary>
		/// Stays null unless the version is 04, 05 or 06.
		/// </summary>
		public string Reserve5 { get; private set; }
        #endregion
    }
}
