/*
 * Parses one fixed-width DSVV record string into typed properties and its optional DBNA, DBGB,
 * DBAN and DBFE blocks. The constructor builds a CFeld table of 1-based column ranges, each bound
 * to a private setter. It first reads only the header up to the version number to choose the
 * minimum record length, then adds the remaining columns up to that length and runs every setter
 * in table order. The three flag setters build their block objects from the text after the fixed
 * part, each starting where the previous accepted block ended, so they must run in the order MMNA,
 * MMGB, MMAN. Whatever text follows the accepted blocks becomes the DBFE block.
 */
using System;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    public class DSVV : DatensatzGemeinsam
    {
        /// <summary>
        /// DBFE is assigned at the end of every constructor run that does not throw; DBNA, DBGB and
        /// DBAN stay unassigned unless their flag column is set.
        /// </summary>
        public Solratia.svnet.Baustein.DBFE DBFE;
        public Solratia.svnet.Baustein.DBNA DBNA;
        public Solratia.svnet.Baustein.DBGB DBGB;
        public Solratia.svnet.Baustein.DBAN DBAN;

        public DSVV(string zeile) : base()
        {
            this.SatzTyp = CDatensatz.DatenSatzTyp.DSVV;
            this.MaxVersionNr = "01";
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
            }

            Zeile = zeile;
            var cf = new CFeld(Zeile, 0);
            // Columns are 1-based and inclusive, given as start, end and length; e.g. 10..24 holds
            // 15 characters. Each entry names the setter that copies its value into a property.
            cf.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", new CFeld.Feld.SetValue(SetVerfahrensmerkmal), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", new CFeld.Feld.SetValue(SetBbnrAbsender), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", new CFeld.Feld.SetValue(SetBbnrEmpfaenger), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", new CFeld.Feld.SetValue(SetVersionsNr), BausteinGemeinsam.BauSteinTyp.Ohne));
            // Assigned here because the version setter called next reads through CFeldHelper.
            CFeldHelper = cf;

            cf.Felder[cf.Felder.Count - 1].Setter("VERNR", 0); // damit die min Satzlänge ermittelt prüft werden kann
            // Only version 01 is known, and it fixes the minimum at 200, the end column of
            // RESERVE4. Any other version leaves MinSatzLaenge at its earlier value, which the two
            // checks below then judge.
            switch (VersionsNr)
            {
                case "01":
                    MinSatzLaenge = 200;
                    break;
            }


            // These columns are added only after the version is known; the last one added must end
            // exactly at MinSatzLaenge.
            cf.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", new CFeld.Feld.SetValue(SetDatumErstellung), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", new CFeld.Feld.SetValue(SetFehlerKennzeichen), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", new CFeld.Feld.SetValue(SetFehlerAnzahl), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(64, 75, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", new CFeld.Feld.SetValue(SetVersicherungsnummer), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(76, 76, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZRM", new CFeld.Feld.SetValue(SetKennzeichenRueckmeldung), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(77, 77, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", new CFeld.Feld.SetValue(SetReserve1), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(78, 92, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "BBNRVU", new CFeld.Feld.SetValue(SetBbnrVerursacher), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(93, 112, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", new CFeld.Feld.SetValue(SetAktenzeichenVerursacher), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(113, 144, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DS-ID", new CFeld.Feld.SetValue(SetDatensatzId), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(145, 146, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", new CFeld.Feld.SetValue(SetReserve2), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(147, 147, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMUEB", new CFeld.Feld.SetValue(SetUebermittlungsWeg), BausteinGemeinsam.BauSteinTyp.Ohne));
            cf.Add(new CFeld.Feld(148, 171, 24, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", new CFeld.Feld.SetValue(SetReserve3), BausteinGemeinsam.BauSteinTyp.Ohne));
            // The flag columns carry a block type, unlike the plain columns marked Ohne. Their
            // setters run in this order, which the offset sums in SetHasDBGB and SetHasDBAN rely
            // on.
            cf.Add(new CFeld.Feld(172, 172, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", new CFeld.Feld.SetValue(SetHasDBNA), BausteinGemeinsam.BauSteinTyp.DBNA));
            cf.Add(new CFeld.Feld(173, 173, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMGB", new CFeld.Feld.SetValue(SetHasDBGB), BausteinGemeinsam.BauSteinTyp.DBGB));
            cf.Add(new CFeld.Feld(174, 174, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", new CFeld.Feld.SetValue(SetHasDBAN), BausteinGemeinsam.BauSteinTyp.DBAN));
            cf.Add(new CFeld.Feld(175, 200, 26, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", new CFeld.Feld.SetValue(SetReserve4), BausteinGemeinsam.BauSteinTyp.Ohne));

            if (Zeile.Length < MinSatzLaenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSatzTyp(SatzTyp), MinSatzLaenge));
            }

            // Guards the field table itself: for version 01, RESERVE4 must end at 200, or the
            // table and the minimum disagree.
            if (MinSatzLaenge != cf.Felder[cf.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})", GetSatzTyp(SatzTyp), MinSatzLaenge, cf.Felder[cf.Felder.Count - 1].StelleBis));
            }

            CFeldHelper = cf;

            // Runs every setter in table order, header fields included a second time. SetHasDBGB
            // needs the HasDBNA and DBNA results, and SetHasDBAN needs both earlier blocks.
            foreach (var feld in cf.Felder)
            {
                feld.Setter(feld.Name, 0); // ggf. Prüfung und Setzung des Feld-Inhalt!
            }

            if (zeile.Length > MinSatzLaenge)
            {
                // Sums the lengths of the blocks whose flags survived their identifier checks.
                // E.g. with DBNA accepted at length L and DBGB rejected, dsks is L, so the DBFE
                // text starts at 0-based index 200 + L.
                int dsks = 0;
                if (HasDBNA)
                {
                    dsks += DBNA.Laenge;
                }
                if (HasDBGB)
                {
                    dsks += DBGB.Laenge;
                }
                if (HasDBAN)
                {
                    dsks += DBAN.Laenge;
                }

                //DBFE ist im DS nach letztem DSKS enthalten
                if (Zeile.Length >= MinSatzLaenge + dsks)
                {
                    // Substring is 0-based, so index MinSatzLaenge is the first character after
                    // the fixed part. If the line is shorter than the blocks claim, DbfeContainer
                    // is left unchanged.
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + dsks);
                }
            }

            // Runs even when no DBFE text was found; DBFE then gets whatever DbfeContainer held
            // before.
            SetDBFE(DbfeContainer);
        }

        private void SetDBFE(string dbfeZeile)
        {
            // The DBFE constructor receives the trailing text as is.
            this.DBFE = new Solratia.svnet.Baustein.DBFE(dbfeZeile);
        }

        /// <summary>
        /// All setters share one shape: look up the named field in CFeldHelper at the given index
        /// and convert it. The int conversion here serves FEKZ.
        /// </summary>
        private void SetFehlerKennzeichen(string name, int index)
        {
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetFehlerAnzahl(string name, int index)
        {
            FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetVersicherungsnummer(string name, int index)
        {
            Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzeichenRueckmeldung(string name, int index)
        {
            KennzeichenRueckmeldung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrVerursacher(string name, int index)
        {
            BbnrVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenVerursacher(string name, int index)
        {
            AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The flag is read from column 172, then overwritten with the block's identifier check. A
        /// set flag with a wrong identifier therefore leaves HasDBNA false, and later offsets skip
        /// the block.
        /// </summary>
        private void SetHasDBNA(string name, int index)
        {
            HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);

            if (HasDBNA)
            {
                // DBNA is the first optional block, so it starts right at MinSatzLaenge.
                this.DBNA = new Solratia.svnet.Baustein.DBNA(Zeile, this.MinSatzLaenge);
                this.HasDBNA = this.DBNA.KennungKorrekt;
            }
        }

        private void SetHasDBGB(string name, int index)
        {
            HasDBGB = CFeldHelper.GetFieldValueToBool(name, index);

            if (HasDBGB)
            {
                // Start is the end of the fixed part plus DBNA's length only if DBNA was accepted,
                // e.g. 200 + DBNA.Laenge, or 200 when DBNA is absent or rejected.
                int pos = this.MinSatzLaenge;
                if (HasDBNA)
                {
                    pos += DBNA.Laenge;
                }
                this.DBGB = new Solratia.svnet.Baustein.DBGB(Zeile, pos);
                // As with DBNA, a wrong identifier clears the flag so SetHasDBAN and the DBFE
                // offset do not count this block.
                this.HasDBGB = this.DBGB.KennungKorrekt;
            }
        }

        private void SetHasDBAN(string name, int index)
        {
            this.HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);

            if (this.HasDBAN)
            {
                // Offset adds every earlier accepted block, e.g. 200 + DBNA.Laenge + DBGB.Laenge
                // when both are present.
                int pos = this.MinSatzLaenge;
                if (this.HasDBNA)
                {
                    pos += DBNA.Laenge;
                }
                if (this.HasDBGB)
                {
                    pos += DBGB.Laenge;
                }
                DBAN = new Solratia.svnet.Baustein.DBAN(Zeile, pos);
                // The final HasDBAN also decides whether DBAN.Laenge is added when the constructor
                // locates the DBFE text.
                this.HasDBAN = this.DBAN.KennungKorrekt;
            }
        }

        private void SetUebermittlungsWeg(string name, int index)
        {
            // MMUEB at column 147 is stored as the raw one-character string, without conversion.
            UebermittlungsWeg = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatensatzId(string name, int index)
        {
            // DS-ID spans 32 characters, columns 113..144, and is kept as text.
            DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve3(string name, int index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve4(string name, int index)
        {
            Reserve4 = CFeldHelper.GetFieldValueToString(name, index);
        }


        /// <summary>
        /// Filled only by the private setters during construction; outside code can read them but
        /// not change them.
        /// </summary>
        public int FehlerKennzeichen { get; private set; }
        public int FehlerAnzahl { get; private set; }
        public string Versicherungsnummer { get; private set; }
        public string KennzeichenRueckmeldung { get; private set; }
        public string BbnrVerursacher { get; private set; }
        public string AktenzeichenVerursacher { get; private set; }
        /// <summary>
        /// True only when the flag column is set and the block's identifier check passes.
        /// </summary>
        public bool HasDBNA { get; private set; }
        public bool HasDBGB { get; private set; }
        public bool HasDBAN { get; private set; }
        public string UebermittlungsWeg { get; private set; }
        /// <summary>
        /// The reserve columns are stored as read, with no check on their content here.
        /// </summary>
        public string Reserve1 { get; private set; }
        public string DatensatzId { get; private set; }
        public string Reserve2 { get; private set; }
        public string Reserve3 { get; private set; }
        public string Reserve4 { get; private set; }
    }
}
