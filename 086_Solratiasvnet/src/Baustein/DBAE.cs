using System;
using System.Text;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Baustein: DBAE      (Dateiblock Arbeitsentgelt)
    /// </summary>
    public class DBAE : BausteinGemeinsam
    {
        #region Konstruktoren

        /// <summary>
        /// Konstruktor für den Standard-Datei-Block
        /// </summary>
        /// <param name="zeile">Zeile aus der Datei</param>
        /// <param name="offset">Versatz für Inhalt aus der Zeile (default: 1)</param>
        /// <param name="dslwVersion">Version der Gesetzesversion der § 28a-Datensätze</param>
        public DBAE(string zeile, int offset, string dslwVersion)
        {
            SteinTyp = BauSteinTyp.DBAE;
            // Null and empty input are rejected before any state is set, so the error message can
            // only use the block type.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            // SetFelder sets Laenge as a side effect and builds the field list over Zeile and
            // OffSet. It must run after those two are assigned and before the length check below,
            // which reads Laenge.
            CFeld tmpCFeld = SetFelder(dslwVersion);
            //Überprüfe den Puffer
            if (Zeile.Length < Laenge)
            {
                // The input may be longer than Laenge; only a shorter buffer is rejected.
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            //Überprüfe die Länge
            if (Laenge != tmpCFeld.Felder[(tmpCFeld.Felder.Count - 1)].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }
            // The setters read through CFeldHelper, so it has to be assigned before the loop below
            // calls them. Until then it holds no layout for this instance.
            CFeldHelper = tmpCFeld;
            foreach (CFeld.Feld feld in tmpCFeld.Felder)
            {
                // Every field is read with index 0, because this block occurs only once (MaxAnzahl
                // and Anzahl are 1).
                feld.Setter(feld.Name, 0);
                // The KE field comes first, so KennungKorrekt is checked right after the
                // identifier is read. Once it is false, reading stops. The properties for the
                // remaining fields keep their previous values, which are null in a fresh instance.
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Mit der Gesetzesversion KE-FELD-INH-V1-8 != 09ff
        /// </summary>
        /// <param name="dslwVersion">Version der Gesetzesversion der § 28a-Datensätze</param>
        private CFeld SetFelder(string dslwVersion)
        {
            CFeld tmpCFeld = new CFeld(Zeile, OffSet);
            // The version is matched as an exact string. Only "09", "10" and "11" select the
            // 165-character layout, and only "08" selects the 157-character one. Any other value,
            // including null or a form like "9", falls through to the 173-character default.
            switch (dslwVersion)
            {
                case "11":
                case "10":
                case "09":
                    Laenge = 165;
                    // Each Feld receives the current property value at the time SetFelder runs.
                    // The property is evaluated when the argument is passed, so later assignments
                    // to the property do not reach this field list. That is why ToString builds a
                    // fresh list.
                    tmpCFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    // Positions are 1-based and inclusive, so the width is StelleBis - StelleVon +
                    // 1. For example, 5 to 12 gives 8 characters.
                    tmpCFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "WAEHREEL-BRUTTO", SetWaehrEelBrutto, WaehrEelBrutto));
                    // DATUM-AE-BIS occurs only in this layout. Every field after it therefore
                    // starts 8 positions later than in version 08.
                    tmpCFeld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "DATUM-AE-BIS", SetWeiterGezArbEntgeltBis, WeiterGezArbEntgeltBis));
                    tmpCFeld.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-BEGINN 1", SetBeginn1, Beginn1));
                    tmpCFeld.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-ENDE 1", SetEnde1, Ende1));
                    tmpCFeld.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRUTTO-1", SetBrutto1, Brutto1));
                    tmpCFeld.Add(new CFeld.Feld(45, 52, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTO-1", SetNetto1, Netto1));
                    tmpCFeld.Add(new CFeld.Feld(53, 60, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UMGEWAE", SetUmgewArbEntgelt, UmgewArbEntgelt));
                    tmpCFeld.Add(new CFeld.Feld(61, 61, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ENTGART", SetEntgeltart, Entgeltart));
                    // In this layout, the names of the 1 to 3 pay fields have no "-1"/"-2"/"-3"
                    // suffix, unlike the other layouts. The name is handed to the setter and on to
                    // CFeldHelper.
                    tmpCFeld.Add(new CFeld.Feld(62, 69, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE", SetBruttoArbEntgelt1, BruttoArbEntgelt1));
                    tmpCFeld.Add(new CFeld.Feld(70, 77, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE", SetNettoArbEntgelt1, NettoArbEntgelt1));
                    tmpCFeld.Add(new CFeld.Feld(78, 85, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 2", SetBeginn2, Beginn2));
                    tmpCFeld.Add(new CFeld.Feld(86, 93, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 2", SetEnde2, Ende2));
                    tmpCFeld.Add(new CFeld.Feld(94, 101, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTO-2", SetBruttoArbEntgelt2, BruttoArbEntgelt2));
                    tmpCFeld.Add(new CFeld.Feld(102, 109, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-2", SetNettoArbEntgelt2, NettoArbEntgelt2));
                    tmpCFeld.Add(new CFeld.Feld(110, 117, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 3", SetBeginn3, Beginn3));
                    tmpCFeld.Add(new CFeld.Feld(118, 125, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 3", SetEnde3, Ende3));
                    tmpCFeld.Add(new CFeld.Feld(126, 133, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTO-3", SetBruttoArbEntgelt3, BruttoArbEntgelt3));
                    tmpCFeld.Add(new CFeld.Feld(134, 141, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-3", SetNettoArbEntgelt3, NettoArbEntgelt3));
                    tmpCFeld.Add(new CFeld.Feld(142, 149, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZKV", SetEinmalzahlungKv, EinmalzahlungKv));
                    tmpCFeld.Add(new CFeld.Feld(150, 157, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZRV", SetEinmalzahlungRv, EinmalzahlungRv));
                    tmpCFeld.Add(new CFeld.Feld(158, 165, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZALV", SetEinmalzahlungAv, EinmalzahlungAv));
                    break;
                case "08":
                    // This layout has neither DATUM-AE-BIS nor the FREIST fields. EAZ-BEGINN 1
                    // therefore starts at 13.
                    Laenge = 157;
                    tmpCFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    tmpCFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "WAEHREEL-BRUTTO", SetWaehrEelBrutto, WaehrEelBrutto));
                    tmpCFeld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-BEGINN 1", SetBeginn1, Beginn1));
                    tmpCFeld.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-ENDE 1", SetEnde1, Ende1));
                    tmpCFeld.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRUTTO-1", SetBrutto1, Brutto1));
                    tmpCFeld.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTO-1", SetNetto1, Netto1));
                    tmpCFeld.Add(new CFeld.Feld(45, 52, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UMGEWAE", SetUmgewArbEntgelt, UmgewArbEntgelt));
                    tmpCFeld.Add(new CFeld.Feld(53, 53, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ENTGART", SetEntgeltart, Entgeltart));
                    tmpCFeld.Add(new CFeld.Feld(54, 61, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-1", SetBruttoArbEntgelt1, BruttoArbEntgelt1));
                    tmpCFeld.Add(new CFeld.Feld(62, 69, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-1", SetNettoArbEntgelt1, NettoArbEntgelt1));
                    tmpCFeld.Add(new CFeld.Feld(70, 77, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 2", SetBeginn2, Beginn2));
                    tmpCFeld.Add(new CFeld.Feld(78, 85, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 2", SetEnde2, Ende2));
                    tmpCFeld.Add(new CFeld.Feld(86, 93, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-2", SetBruttoArbEntgelt2, BruttoArbEntgelt2));
                    tmpCFeld.Add(new CFeld.Feld(94, 101, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-2", SetNettoArbEntgelt2, NettoArbEntgelt2));
                    tmpCFeld.Add(new CFeld.Feld(102, 109, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 3", SetBeginn3, Beginn3));
                    tmpCFeld.Add(new CFeld.Feld(110, 117, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 3", SetEnde3, Ende3));
                    tmpCFeld.Add(new CFeld.Feld(118, 125, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-3", SetBruttoArbEntgelt3, BruttoArbEntgelt3));
                    tmpCFeld.Add(new CFeld.Feld(126, 133, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-3", SetNettoArbEntgelt3, NettoArbEntgelt3));
                    tmpCFeld.Add(new CFeld.Feld(134, 141, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZKV", SetEinmalzahlungKv, EinmalzahlungKv));
                    tmpCFeld.Add(new CFeld.Feld(142, 149, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZRV", SetEinmalzahlungRv, EinmalzahlungRv));
                    tmpCFeld.Add(new CFeld.Feld(150, 157, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZALV", SetEinmalzahlungAv, EinmalzahlungAv));
                    break;
                default:
                    // The default layout puts FREISTBRUTTO and FREISTNETTO at 5 to 20, which
                    // shifts every following field 16 positions to the right of the version 08
                    // layout. It has no DATUM-AE-BIS.
                    Laenge = 173;
                    tmpCFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    // FreistBrutto and FreistNetto are only filled by the constructor when this
                    // default layout is in use. Otherwise they stay null.
                    tmpCFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FREISTBRUTTO", SetFreistBrutto, FreistBrutto));
                    tmpCFeld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FREISTNETTO", SetFreistNetto, FreistNetto));
                    tmpCFeld.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "WAEHREEL-BRUTTO", SetWaehrEelBrutto, WaehrEelBrutto));
                    tmpCFeld.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-BEGINN 1", SetBeginn1, Beginn1));
                    tmpCFeld.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-ENDE 1", SetEnde1, Ende1));
                    tmpCFeld.Add(new CFeld.Feld(45, 52, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRUTTO-1", SetBrutto1, Brutto1));
                    tmpCFeld.Add(new CFeld.Feld(53, 60, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTO-1", SetNetto1, Netto1));
                    tmpCFeld.Add(new CFeld.Feld(61, 68, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UMGEWAE", SetUmgewArbEntgelt, UmgewArbEntgelt));
                    tmpCFeld.Add(new CFeld.Feld(69, 69, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ENTGART", SetEntgeltart, Entgeltart));
                    tmpCFeld.Add(new CFeld.Feld(70, 77, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-1", SetBruttoArbEntgelt1, BruttoArbEntgelt1));
                    tmpCFeld.Add(new CFeld.Feld(78, 85, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-1", SetNettoArbEntgelt1, NettoArbEntgelt1));
                    tmpCFeld.Add(new CFeld.Feld(86, 93, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 2", SetBeginn2, Beginn2));
                    tmpCFeld.Add(new CFeld.Feld(94, 101, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 2", SetEnde2, Ende2));
                    tmpCFeld.Add(new CFeld.Feld(102, 109, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-2", SetBruttoArbEntgelt2, BruttoArbEntgelt2));
                    tmpCFeld.Add(new CFeld.Feld(110, 117, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-2", SetNettoArbEntgelt2, NettoArbEntgelt2));
                    tmpCFeld.Add(new CFeld.Feld(118, 125, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 3", SetBeginn3, Beginn3));
                    tmpCFeld.Add(new CFeld.Feld(126, 133, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 3", SetEnde3, Ende3));
                    tmpCFeld.Add(new CFeld.Feld(134, 141, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-3", SetBruttoArbEntgelt3, BruttoArbEntgelt3));
                    tmpCFeld.Add(new CFeld.Feld(142, 149, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-3", SetNettoArbEntgelt3, NettoArbEntgelt3));
                    tmpCFeld.Add(new CFeld.Feld(150, 157, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZKV", SetEinmalzahlungKv, EinmalzahlungKv));
                    tmpCFeld.Add(new CFeld.Feld(158, 165, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZRV", SetEinmalzahlungRv, EinmalzahlungRv));
                    tmpCFeld.Add(new CFeld.Feld(166, 173, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZALV", SetEinmalzahlungAv, EinmalzahlungAv));
                    break;
            }
            // The order of the Add calls is the order in which the fields are read and written. In
            // every layout, each field starts one position after the previous one ends.
            return tmpCFeld;
        }

        #endregion

        #region Felder aus der Datei

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: FREISTBRUTTO.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetFreistBrutto(string name, int index)
        {
            // All setters share the (name, index) signature, so each can be passed to a Feld as
            // its callback. The index is only forwarded.
            FreistBrutto = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: FREISTNETTO.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetFreistNetto(string name, int index)
        {
            FreistNetto = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: WAEHREEL-BRUTTO.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetWaehrEelBrutto(string name, int index)
        {
            WaehrEelBrutto = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: DATUM-AE-BIS.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetWeiterGezArbEntgeltBis(string name, int index)
        {
            // This setter is only reached with the version 09 to 11 layout. Otherwise
            // WeiterGezArbEntgeltBis stays null after construction.
            WeiterGezArbEntgeltBis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EAZ-BEGINN 1.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetBeginn1(string name, int index)
        {
            Beginn1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EAZ-ENDE 1.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetEnde1(string name, int index)
        {
            Ende1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: BRUTTO-1.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetBrutto1(string name, int index)
        {
            Brutto1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: NETTO-1.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetNetto1(string name, int index)
        {
            Netto1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: UMGEWAE.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetUmgewArbEntgelt(string name, int index)
        {
            UmgewArbEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: ENTGART.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetEntgeltart(string name, int index)
        {
            // ENTGART is the only one-character field in every layout.
            Entgeltart = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: BRUTTOAE-1.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetBruttoArbEntgelt1(string name, int index)
        {
            BruttoArbEntgelt1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: NETTOAE-1.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetNettoArbEntgelt1(string name, int index)
        {
            NettoArbEntgelt1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EAZ-BEGINN 2.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetBeginn2(string name, int index)
        {
            Beginn2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EAZ-ENDE 2.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetEnde2(string name, int index)
        {
            Ende2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: BRUTTOAE-2.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetBruttoArbEntgelt2(string name, int index)
        {
            BruttoArbEntgelt2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: NETTOAE-2.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetNettoArbEntgelt2(string name, int index)
        {
            NettoArbEntgelt2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EAZ-BEGINN 3.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetBeginn3(string name, int index)
        {
            Beginn3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EAZ-ENDE 3.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetEnde3(string name, int index)
        {
            Ende3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: BRUTTOAE-3.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetBruttoArbEntgelt3(string name, int index)
        {
            BruttoArbEntgelt3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: NETTOAE-3.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetNettoArbEntgelt3(string name, int index)
        {
            NettoArbEntgelt3 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EZKV.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetEinmalzahlungKv(string name, int index)
        {
            EinmalzahlungKv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EZRV.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetEinmalzahlungRv(string name, int index)
        {
            EinmalzahlungRv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EZALV.
        /// </summary>
        /// <param name="name">Name des Datei-Feldes. Wird als Fehlerparameter weitergegeben.</param>
        /// <param name="index">Nicht verwendet.</param>
        private void SetEinmalzahlungAv(string name, int index)
        {
            EinmalzahlungAv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: FREISTBRUTTO.
        /// </summary>
        public string FreistBrutto { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: FREISTNETTO.
        /// </summary>
        public string FreistNetto { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: WAEHREEL-BRUTTO.
        /// </summary>
        public string WaehrEelBrutto{ get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: DATUM-AE-BIS.
        /// </summary>
        public string WeiterGezArbEntgeltBis { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EAZ-BEGINN 1.
        /// </summary>
        public string Beginn1 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EAZ-ENDE 1.
        /// </summary>
        public string Ende1 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: BRUTTO-1.
        /// </summary>
        public string Brutto1 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: NETTO-1.
        /// </summary>
        public string Netto1 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: UMGEWAE.
        /// </summary>
        public string UmgewArbEntgelt { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: ENTGART.
        /// </summary>
        public string Entgeltart { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: BRUTTOAE-1.
        /// </summary>
        public string BruttoArbEntgelt1 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: NETTOAE-1.
        /// </summary>
        public string NettoArbEntgelt1 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EAZ-BEGINN 2.
        /// </summary>
        public string Beginn2 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EAZ-ENDE 2.
        /// </summary>
        public string Ende2 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: BRUTTOAE-2.
        /// </summary>
        public string BruttoArbEntgelt2 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: NETTOAE-2.
        /// </summary>
        public string NettoArbEntgelt2 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EAZ-BEGINN 3.
        /// </summary>
        public string Beginn3 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EAZ-ENDE 3.
        /// </summary>
        public string Ende3 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: BRUTTOAE-3.
        /// </summary>
        public string BruttoArbEntgelt3 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: NETTOAE-3.
        /// </summary>
        public string NettoArbEntgelt3 { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EZKV.
        /// </summary>
        public string EinmalzahlungKv { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EZRV.
        /// </summary>
        public string EinmalzahlungRv { get; set; }

        /// <summary>
        /// Setzt den Wert im Standard-Datei-Feld: EZALV.
        /// </summary>
        public string EinmalzahlungAv { get; set; }

        #endregion

        /// <summary>
        /// Mit der Gesetzesversion KE-FELD-INH-V1-8 != 09ff
        /// </summary>
        /// <param name="versionsNr">Gesetzesversion der § 28a-Datensätze</param>
        public new string ToString(string versionsNr)
        {
            // Kennung is set before the layout is built, so the KE field written out is always the
            // block type. This holds even if the input that was read carried something else.
            Kennung = GetSteinTyp(SteinTyp);
            // The layout is rebuilt for versionsNr, which may differ from the version given to the
            // constructor. This reformats the values into the other layout. Fields missing from
            // that layout are dropped, and fields present only there are written from properties
            // that may still be null. The call also overwrites Laenge with the length for
            // versionsNr.
            var tmpCFeld = SetFelder(versionsNr);
            var tmpString = new StringBuilder(string.Empty);
            foreach (var tmpFeld in tmpCFeld.Felder)
            {
                // Values are appended in layout order with nothing between them. The result
                // therefore follows the same positions that the constructor reads.
                tmpString.Append(tmpCFeld.GetFieldValue(tmpFeld.Name, tmpFeld.FieldValue));
            }
            return tmpString.ToString();
        }
    }
}
