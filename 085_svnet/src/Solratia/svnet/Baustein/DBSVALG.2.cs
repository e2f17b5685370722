using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// BESCHREIBUNG: Kennung DBSVALG
    ///               Die Kennung DBSVALG ist Bestandteil des Bausteins A_BA-Daten.
    ///               Die Kennung kann bis zu 99-mal pro Mitteilung auftreten.
    ///               Mit der Kennung DBSVALG werden Daten der Beitragsabrechnung des Arbeitgebers/gemeldeten Unternehmens an den Empfänger übermittelt.
    /// </summary>
    public class DBSVALG : BausteinGemeinsam
    {
        /// <summary>
        /// Die Datenbausteine DBA beinhalten Daten einer Beitragsabrechnung.
        /// </summary>
        /// <param name="zeile">
        /// Laenge = 27
        /// </param>
        /// <param name="offset">
        /// Pflichtangabe (P)
        /// </param>
        public DBSVALG(string zeile, int offset)
        {
            // SteinTyp is set before the buffer check so the message can name DBSVALG.
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBSVALG;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            }
            // The segment is 27 wide: identifier 4, contribution group 4, start 8, person group 3,
            // start 8, so 4 + 4 + 8 + 3 + 8 = 27.
            Laenge = 27;
            OffSet = offset;
            // The segment may repeat up to 99 times per message, and each instance holds one
            // occurrence.
            MaxAnzahl = 99;
            Anzahl = 1;
            Zeile = zeile;
            CFeld cFeld = new CFeld(Zeile, OffSet);
            cFeld.Add(new CFeld.Feld(
                1,                                              // StelleVon
                4,                                              // StelleBis
                4,                                              // Laenge
                CFeld.Feld.DatenTyp.AlphaNumerisch,             // DatenTyp
                CFeld.Feld.ArtTyp.Mussangabe,                   // ArtTyp
                "KE",                                           // Name
                new CFeld.Feld.SetValue(SetKennung),            // Setter
                BausteinGemeinsam.BauSteinTyp.Ohne              // BausteinTyp
                ));
            // The contribution group is 4 positions wide, even though the property comment says
            // the employer normally supplies only 3 of them.
            cFeld.Add(new CFeld.Feld(
                5,
                8,
                4,
                CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "BEITRAGSGRUPPE",
                new CFeld.Feld.SetValue(SetBeitragsGruppe),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            // Both start-date fields are 8 numeric positions wide, 9 to 16 and 20 to 27.
            cFeld.Add(new CFeld.Feld(
                9,
                16,
                8,
                CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "BEITRAGSGRUPPE AENDERUNG BEGINN",
                new CFeld.Feld.SetValue(SetBeitragsGruppeAenderung),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            cFeld.Add(new CFeld.Feld(
                17,
                19,
                3,
                CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "PERSONENGRUPPE",
                new CFeld.Feld.SetValue(SetPersonenGruppe),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );
            // This field has to stay last, because its StelleBis of 27 is checked against Laenge.
            cFeld.Add(new CFeld.Feld(
                20,
                27,
                8,
                CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Kannangabe,
                "PERSONENGRUPPE AENDERUNG BEGINN",
                new CFeld.Feld.SetValue(SetPersonenGruppeAenderung),
                BausteinGemeinsam.BauSteinTyp.Ohne)
            );

            // A buffer that runs past 27 characters is accepted. Only a shorter one is rejected.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            }

            CFeldHelper = cFeld;
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // If the identifier is wrong, the loop ends and the group fields remain null.
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) { return; }
            }
        }
        private void SetBeitragsGruppe(string name, int index)
        {
            // The numeric fields are stored as raw strings, so leading zeros in the keys are kept.
            BeitragsGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// BEITRAGSGRUPPE
        /// Der beitragsseitige Zuordnungsschlüssel ist in dem Feld BEITRAGSGRUPPE mit
        /// den entsprechenden Beitragsgruppenschlüsseln dokumentiert. Das Feld wird im
        /// Standardfall dreistellig vom Arbeitgeber übergeben. Der vierte Stelle ist vergeben
        /// und wird von der SVNUD vergeben.
        /// </summary>
        public string BeitragsGruppe { get; private set; }

        private void SetBeitragsGruppeAenderung(string name, int index)
        {
            BeitragsGruppeAenderung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// BEITRAGSGRUPPE AENDERUNG BEGINN
        /// Mit dem Abrechnungsmonat/-jahr wird der beitragsseitige Gültigkeitsbeginn vom
        /// Arbeitgeber angegeben. Die Angabe erfolgt jahresbezogen im Format JJJJ.
        /// Angabe Abrechnungsmonat: zweistelliges Format, 01 bis 12.
        /// </summary>
        public string BeitragsGruppeAenderung { get; private set; }

        private void SetPersonenGruppe(string name, int index)
        {
            PersonenGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// PERSONENGRUPPE
        /// Der Personengruppenschlüssel wird im Standardfall dreistellig vom Arbeitgeber
        /// übergeben.
        /// </summary>
        public string PersonenGruppe { get; private set; }

        private void SetPersonenGruppeAenderung(string name, int index)
        {
            PersonenGruppeAenderung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// PERSONENGRUPPE AENDERUNG BEGINN
        /// Mit diesem Feld wird der personenbezogene Zuordnungsschlüssel in DBSVALG
        /// vom Arbeitgeber besetzt. Das Märzklauselfeld der KVNR wird im besonderen
        /// Ausnahmefall in den Feldern GEASV-MFSV/-MFGL geliefert.
        /// </summary>
        public string PersonenGruppeAenderung { get; private set; }
    }
}
