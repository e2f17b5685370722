using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// Parses the wage-table block. Its length depends on the version number: 197 characters, or
    /// 212 when the trailing IK field is present. All values are stored as unconverted strings.
    /// </summary>
    public class DBLT : BausteinGemeinsam
    {
        #region Constructor

        /// <summary>
        /// Lohntabelle (DBLT)
        /// </summary>
        /// <param name="zeile">Der Baustein wird über einen gesamten Datensatz aufgerufen. Das Bausteinarray muss mindestens 197 stellig sein!</param>
        /// <param name="offset">Stellenverschiebung des Datensatzes im Array</param>
        /// <param name="versionsNrDSLW">Nummer der Versionsregelung nach D.1.2.21.3</param>
        public DBLT(string zeile, int offset, string versionsNrDSLW)
        {
            SteinTyp = BauSteinTyp.DBLT;

            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            var feldHelper = new CFeld(Zeile, OffSet);
            // Fields are read in the order they are added, and each setter is fed by name. The
            // positions are 1-based and inclusive, and they run with no gaps from 1 to 197. For
            // example, BVALS covers 21–50, which is 30 characters.
            feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVVON", SetBeschaeftigtVon, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVBIS", SetBeschaeftigtBis, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(21, 50, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVALS", SetBeschaeftigtung, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(51, 51, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AUSB", SetAusbildungsVerhaeltnis, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(52, 52, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORER", SetVorerkrankungen, BauSteinTyp.Ohne));
            // These conditional fields are read just like mandatory ones. The block has no logic
            // that relates them to VORER or skips them when it is empty.
            feldHelper.Add(new CFeld.Feld(53, 60, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VORBG1", SetVorerkrankungBeginn1, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(61, 68, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VOREN1", SetVorerkrankungEnde1, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(69, 76, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VORBG2", SetVorerkrankungBeginn2, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(77, 84, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VOREN2", SetVorerkrankungEnde2, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(85, 92, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AEMO", SetEntgeltMonatlich, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(93, 100, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AWST", SetEntgeltStuendlich, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(101, 105, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "WOAZ", SetArbeitszeitWoechentlich, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(106, 113, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "TVVO", SetTarifVertragVom, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(114, 133, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "TGTV", SetTarifgemeinschaft, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(134, 134, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMTV", SetTarifVertrag, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(135, 154, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VEGR", SetVerguetungsGruppe, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(155, 162, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VWLMO", SetVwlTarif, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(163, 170, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZTA", SetEinmahlZahlungTarif, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(171, 176, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VWLLT", SetWeitergezVwl, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(177, 184, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRSB", SetWeitergezBrutto, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(185, 192, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NESB", SetWeitergezNetto, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(193, 193, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMVB", SetVerzichtBeitragsfreiheit, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(194, 194, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AEGL", SetEntgeltGleitzone, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(195, 195, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MMBGL", SetVerzichtBeitragsmind, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(196, 196, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "REKR", SetRechtskreis, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(197, 197, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AETB", SetEntgeltEntsprichtTarif, BauSteinTyp.Ohne));
            // Only "07" and "08" leave out the IK field. Any other value, including null, counts
            // as the longer layout, so an unknown version needs 212 characters.
            if (versionsNrDSLW == "07" || versionsNrDSLW == "08")
            {
                // This must equal the end of AETB at position 197, because the check below
                // compares Laenge with the last field's StelleBis.
                Laenge = 197;
            }
            else
            {
                // This is 197 plus the 15-character IKUV field at 198–212. Keep the two in step,
                // or the definition check throws.
                Laenge = 212;
                feldHelper.Add(new CFeld.Feld(198, 212, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", SetIkTraeger, BauSteinTyp.Ohne));
            }


            // The check uses Zeile.Length directly and ignores the offset. For the long layout, a
            // 200-character buffer throws here before any field is read.
            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

            // This is a consistency check on the field table. A field added after IKUV, or a wrong
            // Laenge for either version, fails here rather than misreading the data.
            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

            // The helper must be assigned before the setters run, because each one reads its value
            // through CFeldHelper.
            CFeldHelper = feldHelper;
            // Once the identifier setter clears KennungKorrekt, parsing stops. All later
            // properties stay null, and in the short layout IkTraeger is never set.
            foreach(CFeld.Feld feld in feldHelper.Felder)
            {
                feld.Setter(feld.Name, 0);
                if (KennungKorrekt == false)
                    return;
            }
        }

        /// <summary>
        /// Beschäftigt von
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBeschaeftigtVon(string name, int index)
        {
            BeschaeftigtVon = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Beschäftigt bis
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBeschaeftigtBis(string name, int index)
        {
            BeschaeftigtBis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Beschäftigung als 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBeschaeftigtung(string name, int index)
        {
            Beschaeftigtung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Ausbildungsverhältnis
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetAusbildungsVerhaeltnis(string name, int index)
        {
            AusbildungsVerhaeltnis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Vorerkrankung
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVorerkrankungen(string name, int index)
        {
            Vorerkrankungen = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Beginn der 1. Vorerkrankung
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVorerkrankungBeginn1(string name, int index)
        {
            VorerkrankungBeginn1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Ende der 1. Vorerkrankung
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVorerkrankungEnde1(string name, int index)
        {
            VorerkrankungEnde1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Beginn der 2. Vorerkrankung
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVorerkrankungBeginn2(string name, int index)
        {
            VorerkrankungBeginn2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Ende der 2. Vorerkrankung
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVorerkrankungEnde2(string name, int index)
        {
            VorerkrankungEnde2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Monatliches Arbeitsentgelt
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetEntgeltMonatlich(string name, int index)
        {
            EntgeltMonatlich = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Vereinbartes Arbeitsentgelt für 1 Stunde
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetEntgeltStuendlich(string name, int index)
        {
            EntgeltStuendlich = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Arbeitszeit je Woche
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetArbeitszeitWoechentlich(string name, int index)
        {
            ArbeitszeitWoechentlich = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Tarifvertrag vom
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetTarifVertragVom(string name, int index)
        {
            TarifVertragVom = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Tarifgemeinschaft
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetTarifgemeinschaft(string name, int index)
        {
            Tarifgemeinschaft = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Tarifvertrag -
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetTarifVertrag(string name, int index)
        {
            TarifVertrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Vergütungsgruppe
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVerguetungsGruppe(string name, int index)
        {
            VerguetungsGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// VWL erstellen nach Tarifvertrag
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVwlTarif(string name, int index)
        {
            VwlTarif = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Einmalzahlung nach Tarifvertrag
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetEinmahlZahlungTarif(string name, int index)
        {
            EinmahlZahlungTarif = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Weitergezahltes Arbeitsentgelt mit VWL
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetWeitergezVwl(string name, int index)
        {
            WeitergezVwl = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Weitergezahltes Arbeitsentgelt brutto
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetWeitergezBrutto(string name, int index)
        {
            WeitergezBrutto = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Weitergezahltes Arbeitsentgelt netto
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetWeitergezNetto(string name, int index)
        {
            WeitergezNetto = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Verzicht auf Beitragsfreiheit
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVerzichtBeitragsfreiheit(string name, int index)
        {
            VerzichtBeitragsfreiheit = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Arbeitsentgelt in Gleitzone
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetEntgeltGleitzone(string name, int index)
        {
            EntgeltGleitzone = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Verzicht auf Beitragsmindestbemessung Gleitzone
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVerzichtBeitragsmind(string name, int index)
        {
            VerzichtBeitragsmind = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Rechtskreis
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetRechtskreis(string name, int index)
        {
            Rechtskreis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Arbeitsentgelt=Tarifentgelt
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetEntgeltEntsprichtTarif(string name, int index)
        {
            EntgeltEntsprichtTarif = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// IK der versichernden Krankenkasse (iknr)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetIkTraeger(string name, int index)
        {
            IkTraeger = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion Constructor

        #region Accessoren

        /// <summary>
        /// Beschäftigt von
        /// </summary>
        public string BeschaeftigtVon { get; private set; }

        /// <summary>
        /// Beschäftigt bis
        /// </summary>
        public string BeschaeftigtBis { get; private set; }

        /// <summary>
        /// Beschäftigung als
        /// </summary>
        public string Beschaeftigtung { get; private set; }

        /// <summary>
        /// Ausbildungsverhältnis
        /// </summary>
        public string AusbildungsVerhaeltnis { get; private set; }

        /// <summary>
        /// Vorerkrankung
        /// </summary>
        public string Vorerkrankungen { get; private set; }

        /// <summary>
        /// Beginn der 1. Vorerkrankung
        /// </summary>
        public string VorerkrankungBeginn1 { get; private set; }

        /// <summary>
        /// Ende der 1. Vorerkrankung
        /// </summary>
        public string VorerkrankungEnde1 { get; private set; }

        /// <summary>
        /// Beginn der 2. Vorerkrankung
        /// </summary>
        public string VorerkrankungBeginn2 { get; private set; }

        /// <summary>
        /// Ende der 2. Vorerkrankung
        /// </summary>
        public string VorerkrankungEnde2 { get; private set; }

        /// <summary>
        /// Monatliches Arbeitsentgelt
        /// </summary>
        public string EntgeltMonatlich { get; private set; }

        /// <summary>
        /// Vereinbartes Arbeitsentgelt für 1 Stunde
        /// </summary>
        public string EntgeltStuendlich { get; private set; }

        /// <summary>
        /// Arbeitszeit je Woche
        /// </summary>
        public string ArbeitszeitWoechentlich { get; private set; }

        /// <summary>
        /// Tarifvertrag vom
        /// </summary>
        public string TarifVertragVom { get; private set; }

        /// <summary>
        /// Tarifgemeinschaft
        /// </summary>
        public string Tarifgemeinschaft { get; private set; }

        /// <summary>
        /// Tarifvertrag
        /// </summary>
        public string TarifVertrag { get; private set; }

        /// <summary>
        /// Vergütungsgruppe nach Tarif
        /// </summary>
        public string VerguetungsGruppe { get; private set; }

        /// <summary>
        /// VWL erstellen nach Tarifvertrag
        /// </summary>
        public string VwlTarif { get; private set; }

        /// <summary>
        /// Einmalzahlung nach Tarifvertrag
        /// </summary>
        public string EinmahlZahlungTarif { get; private set; }

        /// <summary>
        /// Weitergezahltes Arbeitsentgelt mit VWL
        /// </summary>
        public string WeitergezVwl { get; private set; }

        /// <summary>
        /// Weitergezahltes Arbeitsentgelt brutto
        /// </summary>
        public string WeitergezBrutto { get; private set; }

        /// <summary>
        /// Weitergezahltes Arbeitsentgelt netto
        /// </summary>
        public string WeitergezNetto { get; private set; }

        /// <summary>
        /// Verzicht auf Beitragsfreiheit
        /// </summary>
        public string VerzichtBeitragsfreiheit { get; private set; }

        /// <summary>
        /// Arbeitsentgelt in Gleitzone
        /// </summary>
        public string EntgeltGleitzone { get; private set; }

        /// <summary>
        /// Verzicht auf Beitragsmindestbemessung Gleitzone
        /// </summary>
        public string VerzichtBeitragsmind { get; private set; }

        /// <summary>
        /// Rechtskreis
        /// </summary>
        public string Rechtskreis { get; private set; }

        /// <summary>
        /// Arbeitsentgelt=Tarifentgelt
        /// </summary>
        public string EntgeltEntsprichtTarif { get; private set; }

        /// <summary>
        /// IK der versichernden Krankenkasse
        /// </summary>
        public string IkTraeger { get; private set; }

        #endregion Accessoren
    }
}
