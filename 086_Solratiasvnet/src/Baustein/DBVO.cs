using System;
using System.Collections.Generic;
using System.Text;
using Solratia.svnet.BausteinSub;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Baustein ISI: Datenbausteinvorsatzsatz
    /// </summary>
    public class DBVO : BausteinGemeinsam
    {
        #region public Members

        /// <summary>
        ///  Arbeitsunfähigkeit
        /// </summary>
        public string ArbeitsUnfaehigkeit { get; set; }

        /// <summary>
        ///  Maßgebliche 12-Monatsfrist
        /// </summary>
        public string Massgeb12Monatsfrist { get; set; }

        /// <summary>
        ///  Beginn der AU
        /// </summary>
        public string BeginnAu { get; set; }

        /// <summary>
        ///  Beginn des 1. Bezugszeitraumes
        /// </summary>
        public string Beginn1 { get; set; }

        /// <summary>
        ///  Ende des 1. Bezugszeitraumes
        /// </summary>
        public string Ende1 { get; set; }

        /// <summary>
        ///  Beginn des 2. Bezugszeitraumes
        /// </summary>
        public string Beginn2 { get; set; }

        /// <summary>
        ///  Ende des 2. Bezugszeitraumes
        /// </summary>
        public string Ende2 { get; set; }

        /// <summary>
        ///  Beginn des 3. Bezugszeitraumes
        /// </summary>
        public string Beginn3 { get; set; }

        /// <summary>
        ///  Ende des 3. Bezugszeitraumes
        /// </summary>
        public string Ende3 { get; set; }

        /// <summary>
        ///  Beginn des 4. Bezugszeitraumes
        /// </summary>
        public string Beginn4 { get; set; }

        /// <summary>
        ///  Ende des 4. Bezugszeitraumes
        /// </summary>
        public string Ende4 { get; set; }

        /// <summary>
        ///  Beginn des 5. Bezugszeitraumes
        /// </summary>
        public string Beginn5 { get; set; }

        /// <summary>
        ///  Ende des 5. Bezugszeitraumes
        /// </summary>
        public string Ende5 { get; set; }

        /// <summary>
        ///  Beginn des 6. Bezugszeitraumes
        /// </summary>
        public string Beginn6 { get; set; }

        /// <summary>
        ///  Ende des 6. Bezugszeitraumes
        /// </summary>
        public string Ende6 { get; set; }

        /// <summary>
        ///  Beginn des 7. Bezugszeitraumes
        /// </summary>
        public string Beginn7 { get; set; }

        /// <summary>
        ///  Ende des 7. Bezugszeitraumes
        /// </summary>
        public string Ende7 { get; set; }

        /// <summary>
        ///  Beginn des 8. Bezugszeitraumes
        /// </summary>
        public string Beginn8 { get; set; }

        /// <summary>
        ///  Ende des 8. Bezugszeitraumes
        /// </summary>
        public string Ende8 { get; set; }

        /// <summary>
        ///  Beginn des 9. Bezugszeitraumes
        /// </summary>
        public string Beginn9 { get; set; }

        /// <summary>
        ///  Ende des 9. Bezugszeitraumes
        /// </summary>
        public string Ende9 { get; set; }

        /// <summary>
        ///  Beginn des 10. Bezugszeitraumes
        /// </summary>
        public string Beginn10 { get; set; }

        /// <summary>
        ///  Ende des 10. Bezugszeitraumes
        /// </summary>
        public string Ende10 { get; set; }

        /// <summary>
        ///  Beginn des 11. Bezugszeitraumes
        /// </summary>
        public string Beginn11 { get; set; }

        /// <summary>
        ///  Ende des 11. Bezugszeitraumes
        /// </summary>
        public string Ende11 { get; set; }

        /// <summary>
        ///  Beginn des 12. Bezugszeitraumes
        /// </summary>
        public string Beginn12 { get; set; }

        /// <summary>
        ///  Ende des 12. Bezugszeitraumes
        /// </summary>
        public string Ende12 { get; set; }

        /// <summary>
        ///  Beginn des 13. Bezugszeitraumes
        /// </summary>
        public string Beginn13 { get; set; }

        /// <summary>
        ///  Ende des 13. Bezugszeitraumes
        /// </summary>
        public string Ende13 { get; set; }

        /// <summary>
        ///  Beginn des 14. Bezugszeitraumes
        /// </summary>
        public string Beginn14 { get; set; }

        /// <summary>
        ///  Ende des 14. Bezugszeitraumes
        /// </summary>
        public string Ende14 { get; set; }

        /// <summary>
        ///  Beginn des 15. Bezugszeitraumes
        /// </summary>
        public string Beginn15 { get; set; }

        /// <summary>
        ///  Ende des 15. Bezugszeitraumes
        /// </summary>
        public string Ende15 { get; set; }

        /// <summary>
        ///  Grund für die Entstehung des Anspruchs (in DSLW13 nicht mehr vorhanden)
        /// </summary>
        public string GrundAnforderung { get; set; }

        /// <summary>
        ///  Beginn der AU zum Sozialversicherungsträger (mit Abschnittsbezug)
        /// </summary>
        public string BeginnAuSvTraeger { get; set; }

        /// <summary>
        /// Länge der AU Daten
        /// </summary>
        public int LaengeAu { get; set; }

        /// <summary>
        /// Anzahl der AU Sätze
        /// </summary>
        public int AnzahlAu { get; set; }


        /// <summary>
        /// Liste der AU Datensätze
        /// </summary>
        public List<DBVOAU> AuDaten;

        #endregion

        #region public Methods

        /// <summary>
        /// Default Konstruktor
        /// </summary>
        public DBVO()
        {
            SteinTyp = BauSteinTyp.DBVO;
            // The list is created here too, so ToString can run on an object built without a line.
            AuDaten = new List<DBVOAU>();
        }

        /// <summary>
        /// Konstruktoer ISI: Relevante DRV Datensätze
        /// </summary>
        /// <param name="zeile"> Gesamte Input Zeile </param>
        /// <param name="offset">ab wo soll der DB überhaupt beginnen - nur zur Verschiebung von Datensätzen</param>
        /// <param name="dslwVersion">DSLW - Version definiert die Felder in der Line</param>
        public DBVO(string zeile, int offset, string dslwVersion)
        {
            SteinTyp = BauSteinTyp.DBVO;

            // A null or empty line is rejected before any field is set up.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }
            OffSet = offset;
            // Only one DBVO is allowed per DSLW.
            MaxAnzahl = 1; // es kann pro DSLW nur ein DBVO geben    // Es kann max. 99 DBVOAU geben.
            Anzahl = 1;
            // LaengeAu starts at 0 and grows with each AU entry read below.
            LaengeAu = 0;

            // Parameter abfüllen
            Zeile = zeile;

            // AuDaten starts empty for every line read, so entries never carry over.
            AuDaten = new List<DBVOAU>();

            // merken der einzelnen Felder 
            CFeld objCFeld = SetFelder(dslwVersion);

            // es darf keine Leere Zeile sein
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }

            // Längenprüfung
            if (Laenge != objCFeld.Felder[objCFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) +
                                            "\" ist falsch definiert");
            }

            // Felder merken
            CFeldHelper = objCFeld;

            // Felder füllen und in die Properties übernehmen
            foreach (CFeld.Feld feld in objCFeld.Felder)
            {
                // Each setter reads its value through CFeldHelper, so CFeldHelper must be assigned
                // before this loop runs.
                feld.Setter(feld.Name, 0);

                // die Kennung muss stimmen, ansonst beenden
                if (!KennungKorrekt)
                {
                    // A wrong identifier stops the loop. Properties of the fields not yet reached
                    // keep their previous values, and the AU loop below is skipped.
                    break;
                }
            }

            // für jeden AU-Wert einen neuen AU-Satz einlesen, wenn Kennung stimmt.
            for (int i = 0; (i < AnzahlAu) && KennungKorrekt; i++)
            {
                // Each entry is read from the same line, starting right after the fixed part at
                // OffSet + Laenge, together with its index i. For example, with version "11" and
                // offset 0, the entries start at position 32.
                var auSatz = new DBVOAU(Zeile, OffSet + Laenge, i, dslwVersion);
                AuDaten.Add(auSatz);
                // LaengeAu adds up the lengths of the entries just read. The whole block therefore
                // covers Laenge + LaengeAu characters from OffSet.
                LaengeAu += auSatz.Laenge;
            }
        }

        /// <summary>
        /// External aufrufbare Routine zur Userdatenstring zusammenbauen
        /// </summary>
        /// <param name="versionsNr">Versionsnummer auf die geschrieben werden soll.</param>
        /// <returns></returns>
        public string ToString(string versionsNr)
        {
            // The identifier is set before the field table is built. The table takes the current
            // property values when it is created, so the "KE" field writes this block type.
            Kennung = GetSteinTyp(SteinTyp);
            // The table is built again here because it copies the property values at this moment.
            // The target version may differ from the one read. Fields that are not in the target
            // layout are left out of the output. For example, Beginn1 to Ende15 are written only
            // under the default layout, and Massgeb12Monatsfrist only under "11".
            CFeld feldhelper = SetFelder(versionsNr);
            var sb = new StringBuilder(string.Empty);
            foreach (CFeld.Feld feld in feldhelper.Felder)
            {
                // Fields are appended in table order, which is their position order in the line.
                sb.Append(feldhelper.GetFieldValue(feld.Name, feld.FieldValue));
            }
            // AU entries follow the fixed part in list order, and each one is written with the
            // same target version. The count field above is written from AnzahlAu as it is stored.
            foreach(var au in AuDaten)
            {
                sb.Append(au.ToString(versionsNr));
            }
            return sb.ToString();
        }

        #endregion

        #region private Methodes

        /// <summary>
        /// Routine zum Felder einrichten
        /// </summary>    
        private CFeld SetFelder(string dslwVersion)
        {
            // merken der einzelnen Felder 
            var objCFeld = new CFeld(Zeile, OffSet);

            // in Abhängigkeit der Dslw - Version
            switch (dslwVersion)
            {
                // Version "11" adds the 12-month period before the count. Its length is
                // 4+1+8+8+1+8+2 = 32.
                case "11":
                    {
                        // This must equal the end position of the last field added below, which is
                        // 32.
                        Laenge = 32;
                        // Kennung aus dem Stein
                        objCFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, this.Kennung));

                        // Grund für die Entstehung des Anspruchs (ab 13 kein Mussfeld mehr)
                        objCFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "GRUNDAV", SetGrundAnforderung, this.GrundAnforderung));

                        // AU-Beginn-AG
                        objCFeld.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "AU-AB-AG", SetBeginnAu, BeginnAu));

                        // Beginn der AU zum Sozialversicherungsträger (mit Abschnittsbezug)
                        objCFeld.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "AU-AB-SV", SetBeginnAuSvTraeger, BeginnAuSvTraeger));

                        // Arbeitsunfähigkeit
                        objCFeld.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "KZ-AK-AU", SetArbeitsUnfaehigkeit, ArbeitsUnfaehigkeit));

                        // Maßgebliche 12-Monatsfrist
                        objCFeld.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "12-MONATSFRISTAB", SetMassgeb12Monatsfrist,
                            Massgeb12Monatsfrist));

                        // Anzahl der AU-Sätze
                        objCFeld.Add(new CFeld.Feld(31, 32, 2, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "ANZAHL-AU", SetAnzahlAu, AnzahlAu));

                        break;
                    }
                // Versions "07" to "10" share one layout, without the 12-month period.
                case "10":
                case "09":
                case "08":
                case "07":
                    {
                        // This adds up as 4+1+8+8+1+2 = 24, and the count field ends at position
                        // 24.
                        Laenge = 24;
                        // Kennung aus dem Stein
                        objCFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, this.Kennung));

                        // Grund für die Entstehung des Anspruchs (ab 13 kein Mussfeld mehr)
                        objCFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "GRUNDAV", SetGrundAnforderung, this.GrundAnforderung));

                        // AU-Beginn-AG
                        objCFeld.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "AU-AB-AG", SetBeginnAu, BeginnAu));

                        // Beginn der AU zum Sozialversicherungsträger (mit Abschnittsbezug)
                        objCFeld.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "AU-AB-SV", SetBeginnAuSvTraeger, BeginnAuSvTraeger));

                        // Arbeitsunfähigkeit
                        objCFeld.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "KZ-AK-AU", SetArbeitsUnfaehigkeit, ArbeitsUnfaehigkeit));

                        // Anzahl der AU-Sätze
                        objCFeld.Add(new CFeld.Feld(23, 24, 2, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "ANZAHL-AU", SetAnzahlAu, AnzahlAu));

                        break;
                    }
                // Any version not listed above, including null, uses this layout. It has no count
                // field, so no AU entries are read under it.
                default:
                    {
                        // This adds up as 4 + 1 + 8 + 15 × (8 + 8) = 253, matching the end of
                        // "EN15".
                        Laenge = 253;
                        // Kennung aus dem Stein
                        objCFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, this.Kennung));

                        // Art der AU/Verletztengeld
                        objCFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.Mussangabe, "KZAU", SetArbeitsUnfaehigkeit, ArbeitsUnfaehigkeit));

                        // Beginn Abschnitt
                        objCFeld.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "AUAB", SetBeginnAu, BeginnAu));

                        // The begin and end dates of each period take 8 characters each, so period
                        // n starts at 14 + 16 × (n − 1). For example, "BG15" starts at 14 + 224 =
                        // 238.
                        objCFeld.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG1", SetBeginn1, Beginn1));

                        objCFeld.Add(new CFeld.Feld(22, 29, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN1", SetEnde1, Ende1));

                        objCFeld.Add(new CFeld.Feld(30, 37, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG2", SetBeginn2, Beginn2));

                        objCFeld.Add(new CFeld.Feld(38, 45, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN2", SetEnde2, Ende2));

                        objCFeld.Add(new CFeld.Feld(46, 53, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG3", SetBeginn3, Beginn3));

                        objCFeld.Add(new CFeld.Feld(54, 61, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN3", SetEnde3, Ende3));

                        objCFeld.Add(new CFeld.Feld(62, 69, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG4", SetBeginn4, Beginn4));

                        objCFeld.Add(new CFeld.Feld(70, 77, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN4", SetEnde4, Ende4));

                        objCFeld.Add(new CFeld.Feld(78, 85, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG5", SetBeginn5, Beginn5));

                        objCFeld.Add(new CFeld.Feld(86, 93, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN5", SetEnde5, Ende5));

                        objCFeld.Add(new CFeld.Feld(94, 101, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG6", SetBeginn6, Beginn6));

                        objCFeld.Add(new CFeld.Feld(102, 109, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN6", SetEnde6, Ende6));

                        objCFeld.Add(new CFeld.Feld(110, 117, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG7", SetBeginn7, Beginn7));

                        objCFeld.Add(new CFeld.Feld(118, 125, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN7", SetEnde7, Ende7));

                        objCFeld.Add(new CFeld.Feld(126, 133, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG8", SetBeginn8, Beginn8));

                        objCFeld.Add(new CFeld.Feld(134, 141, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN8", SetEnde8, Ende8));

                        objCFeld.Add(new CFeld.Feld(142, 149, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG9", SetBeginn9, Beginn9));

                        objCFeld.Add(new CFeld.Feld(150, 157, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN9", SetEnde9, Ende9));

                        objCFeld.Add(new CFeld.Feld(158, 165, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG10", SetBeginn10, Beginn10));

                        objCFeld.Add(new CFeld.Feld(166, 173, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN10", SetEnde10, Ende10));

                        objCFeld.Add(new CFeld.Feld(174, 181, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG11", SetBeginn11, Beginn11));

                        objCFeld.Add(new CFeld.Feld(182, 189, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN11", SetEnde11, Ende11));

                        objCFeld.Add(new CFeld.Feld(190, 197, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG12", SetBeginn12, Beginn12));

                        objCFeld.Add(new CFeld.Feld(198, 205, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN12", SetEnde12, Ende12));

                        objCFeld.Add(new CFeld.Feld(206, 213, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG13", SetBeginn13, Beginn13));

                        objCFeld.Add(new CFeld.Feld(214, 221, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN13", SetEnde13, Ende13));

                        objCFeld.Add(new CFeld.Feld(222, 229, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG14", SetBeginn14, Beginn14));

                        objCFeld.Add(new CFeld.Feld(230, 237, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN14", SetEnde14, Ende14));

                        objCFeld.Add(new CFeld.Feld(238, 245, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG15", SetBeginn15, Beginn15));

                        objCFeld.Add(new CFeld.Feld(246, 253, 8, CFeld.Feld.DatenTyp.Numerisch,
                            CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN15", SetEnde15, Ende15));


                        break;
                    }
            }
            // The caller uses the field list and the Laenge set in the chosen branch.
            return objCFeld;

        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetArbeitsUnfaehigkeit(string name, int index)
        {
            // Under the default layout this setter is bound to "KZAU". Under the other layouts it
            // is bound to "KZ-AK-AU".
            ArbeitsUnfaehigkeit = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetMassgeb12Monatsfrist(string name, int index)
        {
            Massgeb12Monatsfrist = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginnAu(string name, int index)
        {
            BeginnAu = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn1(string name, int index)
        {
            Beginn1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde1(string name, int index)
        {
            Ende1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn2(string name, int index)
        {
            Beginn2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde2(string name, int index)
        {
            Ende2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn3(string name, int index)
        {
            Beginn3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde3(string name, int index)
        {
            Ende3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn4(string name, int index)
        {
            Beginn4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde4(string name, int index)
        {
            Ende4 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn5(string name, int index)
        {
            Beginn5 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde5(string name, int index)
        {
            Ende5 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn6(string name, int index)
        {
            Beginn6 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde6(string name, int index)
        {
            Ende6 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn7(string name, int index)
        {
            Beginn7 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde7(string name, int index)
        {
            Ende7 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn8(string name, int index)
        {
            Beginn8 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde8(string name, int index)
        {
            Ende8 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn9(string name, int index)
        {
            Beginn9 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde9(string name, int index)
        {
            Ende9 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn10(string name, int index)
        {
            Beginn10 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde10(string name, int index)
        {
            Ende10 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn11(string name, int index)
        {
            Beginn11 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde11(string name, int index)
        {
            Ende11 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn12(string name, int index)
        {
            Beginn12 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde12(string name, int index)
        {
            Ende12 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn13(string name, int index)
        {
            Beginn13 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde13(string name, int index)
        {
            Ende13 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn14(string name, int index)
        {
            Beginn14 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde14(string name, int index)
        {
            Ende14 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetBeginn15(string name, int index)
        {
            Beginn15 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary>
        /// <param name="Name"></param>           
        /// <param name="Index"></param>           
        private void SetEnde15(string name, int index)
        {
            Ende15 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Routine zum setzen der Folge-Steine-Feldern
        /// </summary> 
        /// <param name="Name"></param>    
        /// <param name="Index"></param> 
        private void SetGrundAnforderung(string name, int index)
        {
            GrundAnforderung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        ///  Routine zum setzen der Folge-Steine-Feldern
        /// </summary>  
        /// <param name="Name"></param> 
        /// <param name="Index"></param> 
        private void SetBeginnAuSvTraeger(string name, int index)
        {
            BeginnAuSvTraeger = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        ///  Routine zum setzen der Folge-Steine-Feldern
        /// </summary>  
        /// <param name="Name"></param> 
        /// <param name="Index"></param> 
        private void SetAnzahlAu(string name, int index)
        {
            // The count is a two-digit numeric field, so it can only hold 0 to 99.
            AnzahlAu = CFeldHelper.GetFieldValueToInt(name, index);
        }

        #endregion
    }
}
