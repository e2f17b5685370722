/*
 * Parses and rebuilds one fixed-width record of the DBSF building block, using one of two layouts
 * chosen by dslwVersion. The parsing constructor stores the line and offset, calls SetFelder to
 * build the field table and set Laenge, and rejects a buffer that is too short or a table whose
 * last field does not end at Laenge. It then runs each field's setter delegate, so each field's
 * text lands in the matching string property via CFeldHelper. ToString(string) rebuilds the table
 * from the current properties and joins the formatted fields. Versions "07" through "11" give 58
 * characters without UTAG and GRAB; null and all other values give 61 characters.
 */
namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Definition des Bausteins "Fehlende Tage"
    /// </summary>
    public class DBSF : BausteinGemeinsam
    {
        #region Konstruktoren

        /// <summary>
        /// Standardkonstruktor 
        /// </summary>
        public DBSF()
        {
            // Only the block type is set. All field properties stay null until assigned by the
            // caller.
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBSF;
        }

        /// <summary>
        ///  Kosntruktor 
        /// </summary>
        /// <param name="zeile"></param>
        /// <param name="offset"></param>
        public DBSF(string zeile, int offset, string dslwVersion)
        {
            // den aktuellen Steintyp setzen
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBSF;

            // A null or empty line fails here before any other state is written.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            this.OffSet = offset;
            // Only one occurrence is allowed for this block type.
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;

            // SetFelder must come before the length checks because it assigns Laenge according to
            // dslwVersion. It also reads Zeile and OffSet, so those are stored just before.
            Solratia.svnet.Feld.CFeld cFeld = SetFelder(dslwVersion);

            // Only a minimum is checked, and it depends on the version. Example: a 60-character
            // line passes for "07" (Laenge 58) but throws for "12" or null (Laenge 61).
            if (this.Zeile.Length < Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), Laenge));
            }

            // Prüfen der Länge
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                // Guards against a field table whose last entry does not end at Laenge. The
                // shorter layout ends with HEU-NETTO at 58, the longer one at 61.
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Wert setzen
            this.CFeldHelper = cFeld;
            // The setters read through CFeldHelper, so it has to be assigned before this loop.
            // Every field is read with index 0, in the order added in SetFelder.
            foreach (Solratia.svnet.Feld.CFeld.Feld feld in cFeld.Felder)
            {
                // hier die entsprechenden Werte setzen
                feld.Setter(feld.Name, 0);

                // wenn die Kennung nicht Korrekt ist, aus der Schleife raus
                if (this.KennungKorrekt == false)
                {
                    // KE is the first entry, so a failed identifier check after its setter skips
                    // all later fields and leaves their properties null.
                    break;
                }

            }
        }

        /// <summary>
        /// Die Felder setzen
        /// </summary>
        /// <returns></returns>
        private Solratia.svnet.Feld.CFeld SetFelder(string dslwVersion)
        {
            // Builds a new CFeld over the current Zeile and OffSet on each call, filled with the
            // current property values.
            Solratia.svnet.Feld.CFeld cFeld = new Solratia.svnet.Feld.CFeld(this.Zeile, this.OffSet);
            // A null version goes to the else branch, which repeats the 61-character layout of the
            // default case.
            if (dslwVersion != null)
            {
                switch (dslwVersion)
                {
                    // The five versions "07" to "11" share the shorter layout.
                    case "11":
                    case "10":
                    case "09":
                    case "08":
                    case "07":
                        // Widths 4+8+8+2+8+8+4+8+8 add up to 58, and the last field ends at 58.
                        this.Laenge = 58;
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKennung), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        // In this layout the field names are the long forms, such as "AU-BORD" and
                        // "U-ANSPRUCH". The setters use the name they are given, so they work with
                        // either layout.
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 12, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "AU-BORD", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetAuBord), this.AuBord, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(13, 20, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "AU-INLAND", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetAuInland), this.AuInland, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(21, 22, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "U-ANSPRUCH", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetUrlaubsAnspruch), this.UrlaubsAnspruch, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(23, 30, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "VERLAENG-VON", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetVerlaengerungBeginn), this.VerlaengerungBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(31, 38, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "VERLAENG-BIS", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetVerlaengerungEnde), this.VerlaengerungEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
                        // KZDHEU follows VERLAENG-BIS directly at 39. In the longer layout, UTAG
                        // and GRAB take positions 39 to 41 first.
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(39, 42, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KZDHEU", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKennzahlDurchschnittsheuer), this.KennzahlDurchschnittsheuer, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(43, 50, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "DHEU", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetDurchschnittsHeuer), this.DurchschnittsHeuer, BausteinGemeinsam.BauSteinTyp.Ohne));
                        // AbgegolteneTage and AbgeltungGrund have no entry in this layout. Parsing
                        // leaves them untouched, and ToString with one of these versions does not
                        // write them.
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(51, 58, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "HEU-NETTO", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetNettoheuer), this.Nettoheuer, BausteinGemeinsam.BauSteinTyp.Ohne));
                        break;
                    default:
                        // Every version outside "07" to "11" lands here. Widths
                        // 4+8+8+2+8+8+2+1+4+8+8 add up to 61.
                        this.Laenge = 61;
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKennung), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                        // Here the names are the short forms, such as "AUBO", "AUIL" and "UANS".
                        // The positions from 5 to 38 are the same as in the shorter layout.
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 12, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "AUBO", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetAuBord), this.AuBord, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(13, 20, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "AUIL", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetAuInland), this.AuInland, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(21, 22, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "UANS", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetUrlaubsAnspruch), this.UrlaubsAnspruch, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(23, 30, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "VEBG", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetVerlaengerungBeginn), this.VerlaengerungBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(31, 38, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "VEEN", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetVerlaengerungEnde), this.VerlaengerungEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
                        // UTAG (39 to 40) and GRAB (41) are inserted here. Every later field moves
                        // three positions to the right compared with the shorter layout.
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(39, 40, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "UTAG", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetAbgegolteneTage), this.AbgegolteneTage, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(41, 41, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "GRAB", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetAbgeltungGrund), this.AbgeltungGrund, BausteinGemeinsam.BauSteinTyp.Ohne));
                        // KZDH starts at 42 instead of 39, reflecting the three inserted
                        // characters.
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(42, 45, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KZDH", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKennzahlDurchschnittsheuer), this.KennzahlDurchschnittsheuer, BausteinGemeinsam.BauSteinTyp.Ohne));
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(46, 53, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "DHEU", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetDurchschnittsHeuer), this.DurchschnittsHeuer, BausteinGemeinsam.BauSteinTyp.Ohne));
                        // HEU-NETTO ends at 61, which must match Laenge for the constructor's
                        // length check to pass.
                        cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(54, 61, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "HEU-NETTO", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetNettoheuer), this.Nettoheuer, BausteinGemeinsam.BauSteinTyp.Ohne));
                        break;
                }
            }
            else
            {
                // Same 61-character table as the default case, used when dslwVersion is null.
                this.Laenge = 61;
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKennung), this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 12, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "AUBO", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetAuBord), this.AuBord, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(13, 20, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "AUIL", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetAuInland), this.AuInland, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(21, 22, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "UANS", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetUrlaubsAnspruch), this.UrlaubsAnspruch, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(23, 30, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "VEBG", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetVerlaengerungBeginn), this.VerlaengerungBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(31, 38, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "VEEN", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetVerlaengerungEnde), this.VerlaengerungEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(39, 40, 2, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "UTAG", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetAbgegolteneTage), this.AbgegolteneTage, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(41, 41, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "GRAB", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetAbgeltungGrund), this.AbgeltungGrund, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(42, 45, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KZDH", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetKennzahlDurchschnittsheuer), this.KennzahlDurchschnittsheuer, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(46, 53, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "DHEU", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetDurchschnittsHeuer), this.DurchschnittsHeuer, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new Solratia.svnet.Feld.CFeld.Feld(54, 61, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "HEU-NETTO", new Solratia.svnet.Feld.CFeld.Feld.SetValue(SetNettoheuer), this.Nettoheuer, BausteinGemeinsam.BauSteinTyp.Ohne));
            }

            // Laenge is left set for the chosen layout. The constructor compares it with the end
            // of the last entry.
            return cFeld;
        }

        /// <summary>
        /// Das Feld AuBord setzen
        /// </summary>
        private void SetAuBord(string name, int index)
        {
            // Stores the text of the field at the given index, read by name through CFeldHelper.
            // The name is "AU-BORD" or "AUBO" depending on the layout.
            this.AuBord = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld AuInland setzen
        /// </summary>
        private void SetAuInland(string name, int index)
        {
            this.AuInland = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld UrlaubsAnspruch setzen
        /// </summary>
        private void SetUrlaubsAnspruch(string name, int index)
        {
            // The field read here is named "U-ANSPRUCH" or "UANS", depending on the layout, and is
            // two characters wide in both.
            this.UrlaubsAnspruch = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld VerlaengerungBeginn setzen
        /// </summary>
        private void SetVerlaengerungBeginn(string name, int index)
        {
            this.VerlaengerungBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld VerlaengerungEnde setzen
        /// </summary>
        private void SetVerlaengerungEnde(string name, int index)
        {
            this.VerlaengerungEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld AbgegolteneTage setzen
        /// </summary>
        private void SetAbgegolteneTage(string name, int index)
        {
            // Called only when the longer layout is in use, since UTAG is absent from the shorter
            // one.
            this.AbgegolteneTage = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld AbgeltungGrund setzen
        /// </summary>
        private void SetAbgeltungGrund(string name, int index)
        {
            // Called only with the longer layout. GRAB is a single numeric position at 41.
            this.AbgeltungGrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld KennzahlDurchschnittsheuer setzen
        /// </summary>
        private void SetKennzahlDurchschnittsheuer(string name, int index)
        {
            // The field read here is named "KZDHEU" or "KZDH", depending on the layout.
            this.KennzahlDurchschnittsheuer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld DurchschnittsHeuer setzen
        /// </summary>
        private void SetDurchschnittsHeuer(string name, int index)
        {
            this.DurchschnittsHeuer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Das Feld Nettoheuer setzen
        /// </summary>
        private void SetNettoheuer(string name, int index)
        {
            // HEU-NETTO keeps the same name in both layouts and is always the last field read.
            this.Nettoheuer = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region Felder

        /// <summary>Wert des Feldes AuBord</summary>
        public string AuBord { set; get; }

        /// <summary>Wert des Feldes AuInland</summary>
        public string AuInland { set; get; }

        /// <summary>Wert des Feldes UrlaubsAnspruch</summary>
        public string UrlaubsAnspruch { set; get; }

        /// <summary>Wert des Feldes VerlaengerungBeginn</summary>
        public string VerlaengerungBeginn { set; get; }

        /// <summary>Wert des Feldes VerlaengerungEnde</summary>
        public string VerlaengerungEnde { set; get; }

        /// <summary>Wert des Feldes AbgegolteneTage</summary>
        public string AbgegolteneTage { set; get; }

        /// <summary>Wert des Feldes AbgeltungGrund</summary>
        public string AbgeltungGrund { set; get; }

        /// <summary>Wert des Feldes KennzahlDurchschnittsheuer</summary>
        public string KennzahlDurchschnittsheuer { set; get; }

        /// <summary>Wert des Feldes DurchschnittsHeuer</summary>
        public string DurchschnittsHeuer { set; get; }

        /// <summary>Wert des Feldes Nettoheuer</summary>
        public string Nettoheuer { set; get; }

        #endregion

        #region Methode
        /// <summary>
        /// Serialises with the layout chosen by versionsNr, independent of the version used when
        /// parsing. Example: an instance parsed with null and written with "08" loses UTAG and GRAB
        /// and comes out with 58 characters of layout.
        /// </summary>
        public string ToString(string versionsNr)
        {
            // The KE value comes from the block type. It is assigned before SetFelder so that the
            // rebuilt table captures it.
            this.Kennung = GetSteinTyp(this.SteinTyp);

            // Neu aufbauen
            Solratia.svnet.Feld.CFeld cFeld = this.SetFelder(versionsNr);

            System.Text.StringBuilder sbPuffer = new System.Text.StringBuilder(string.Empty);
            foreach (Solratia.svnet.Feld.CFeld.Feld feld in cFeld.Felder)
            {
                // Each field is formatted by CFeld from its name and captured value and appended
                // in table order. No separator is inserted between fields.
                sbPuffer.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }
            return sbPuffer.ToString();
        }
        #endregion
    }
}
