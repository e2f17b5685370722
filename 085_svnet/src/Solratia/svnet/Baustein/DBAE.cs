namespace Solratia.svnet.Baustein
{
    using Solratia.svnet.Feld;

    /// <inheritdoc />
    /// <summary>
    /// DBAE baustein
    /// </summary>
    public class DBAE : BausteinGemeinsam
    {
        /// <inheritdoc />
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="T:Solratia.svnet.Baustein.DBAE" /> Klasse.
        /// </summary>
        /// <param name="zeile">ZeileLP</param>
        /// <param name="offset">Offset</param>
        /// <param name="dslwVersion">DSLW Version</param>
        /// <exception cref="T:System.ArgumentException">Bei einem DatenFehler</exception>
        public DBAE(string zeile, int offset, string dslwVersion)
        {
            // The block type is set first because the error messages below use GetSteinTyp on it.
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBAE;

            // Null or empty input is rejected before anything else. A buffer that is merely too
            // short is only detected later, once the version has fixed Laenge.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            this.OffSet = offset;

            // This block occurs exactly once, which is why every setter is called with index 0.
            this.MaxAnzahl = 1;
            this.Anzahl = 1;

            this.Zeile = zeile;

            // Field positions in the layouts below are relative to the block. The block's start
            // within the line is handed to the helper here as OffSet, so the same layouts work
            // wherever the block begins in the line.
            var cFeldHelper = new CFeld(this.Zeile, this.OffSet);

            // Prüfen, welche DSLW-Version angegeben wurde (ohne oder unbekannte Version: aktueller Aufbau)
            switch (dslwVersion)
            {
                // Versions "09" and "10" share one 165-character layout. Only this layout has
                // DATUM-AE-BIS at positions 13 to 20, so WeiterGezArbEntgeltBis is set only here.
                // It has no FREISTBRUTTO or FREISTNETTO, so FreistBrutto and FreistNetto stay
                // null.
                case "09":
                case "10":
                    this.Laenge = 165;

                    // Start and end positions are 1-based and inclusive. The width must equal end
                    // - start + 1; here 4 - 1 + 1 = 4, and for the 8-character amounts, 12 - 5 + 1
                    // = 8.
                    cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // The field name given here is the key the setter passes back to
                    // GetFieldValueToString. The name in Add and the name the value is looked up
                    // under are the same string by construction. Renaming it in one layout does
                    // not affect the others.
                    cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "WAEHREEL-BRUTTO", this.SetWaehrEelBrutto, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "DATUM-AE-BIS", this.SetWeiterGezArbEntgeltBis, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-BEGINN 1", this.SetBeginn1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-ENDE 1", this.SetEnde1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRUTTO-1", this.SetBrutto1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(45, 52, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTO-1", this.SetNetto1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(53, 60, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UMGEWAE", this.SetUmgewArbEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // ENTGART is a single numeric character and sits directly between UMGEWAE and
                    // the first-period amounts. Widening it shifts every later field and Laenge.
                    cFeldHelper.Add(new CFeld.Feld(61, 61, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ENTGART", this.SetEntgeltart, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // In this layout the first-period amounts are named BRUTTOAE and NETTOAE
                    // without a suffix. Periods 2 and 3 use BRUTTO-2, NETTO-2 and so on, whereas
                    // "08" and the default layout use BRUTTOAE-1, BRUTTOAE-2 and so on. The
                    // setters stay the same because they receive the name with each call.
                    cFeldHelper.Add(new CFeld.Feld(62, 69, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE", this.SetBruttoArbEntgelt1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(70, 77, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE", this.SetNettoArbEntgelt1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(78, 85, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 2", this.SetBeginn2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(86, 93, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 2", this.SetEnde2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // Unlike the other layouts, this field is named BRUTTO-2 rather than
                    // BRUTTOAE-2, yet it feeds SetBruttoArbEntgelt2. It is not SetBrutto1's
                    // family, and the BRUTTO-1 field above is a separate value.
                    cFeldHelper.Add(new CFeld.Feld(94, 101, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTO-2", this.SetBruttoArbEntgelt2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(102, 109, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-2", this.SetNettoArbEntgelt2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(110, 117, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 3", this.SetBeginn3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(118, 125, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 3", this.SetEnde3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(126, 133, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTO-3", this.SetBruttoArbEntgelt3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(134, 141, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-3", this.SetNettoArbEntgelt3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(142, 149, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZKV", this.SetEinmalzahlungKv, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(150, 157, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZRV", this.SetEinmalzahlungRv, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(158, 165, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZALV", this.SetEinmalzahlungAv, BausteinGemeinsam.BauSteinTyp.Ohne));

                    break;
                // Version "08" has no date field, so every field from EAZ-BEGINN 1 onward sits 8
                // positions earlier than in "09"/"10". For example, EAZ-BEGINN 1 is at 13 to 20
                // instead of 21 to 28, giving a total of 165 - 8 = 157. In this layout
                // WeiterGezArbEntgeltBis, FreistBrutto and FreistNetto all stay null.
                case "08":
                    this.Laenge = 157;

                    cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "WAEHREEL-BRUTTO", this.SetWaehrEelBrutto, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-BEGINN 1", this.SetBeginn1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-ENDE 1", this.SetEnde1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRUTTO-1", this.SetBrutto1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTO-1", this.SetNetto1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(45, 52, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UMGEWAE", this.SetUmgewArbEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(53, 53, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ENTGART", this.SetEntgeltart, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(54, 61, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-1", this.SetBruttoArbEntgelt1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(62, 69, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-1", this.SetNettoArbEntgelt1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(70, 77, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 2", this.SetBeginn2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(78, 85, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 2", this.SetEnde2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(86, 93, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-2", this.SetBruttoArbEntgelt2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(94, 101, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-2", this.SetNettoArbEntgelt2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(102, 109, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 3", this.SetBeginn3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(110, 117, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 3", this.SetEnde3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(118, 125, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-3", this.SetBruttoArbEntgelt3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(126, 133, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-3", this.SetNettoArbEntgelt3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(134, 141, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZKV", this.SetEinmalzahlungKv, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(142, 149, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZRV", this.SetEinmalzahlungRv, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(150, 157, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZALV", this.SetEinmalzahlungAv, BausteinGemeinsam.BauSteinTyp.Ohne));

                    break;
                // This case covers a null version, an empty version and any value not listed
                // above. The two 8-character amounts at 5 to 20 shift every later field 16
                // positions past the "08" layout. For example, EZALV is at 166 to 173 instead of
                // 150 to 157, so Laenge is 157 + 16 = 173. WeiterGezArbEntgeltBis is not part of
                // this layout and stays null.
                default:
                    this.Laenge = 173;

                    cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // Only the default layout carries FREISTBRUTTO and FREISTNETTO. Older versions
                    // leave these properties null, not empty.
                    cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FREISTBRUTTO", this.SetFreistBrutto, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FREISTNETTO", this.SetFreistNetto, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "WAEHREEL-BRUTTO", this.SetWaehrEelBrutto, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // EAZ-BEGINN 1, EAZ-ENDE 1, BRUTTO-1, NETTO-1 and ENTGART are marked
                    // Mussangabe in every layout. The other value fields are
                    // MussangabeBedingungen.
                    cFeldHelper.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-BEGINN 1", this.SetBeginn1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-ENDE 1", this.SetEnde1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(45, 52, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRUTTO-1", this.SetBrutto1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(53, 60, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTO-1", this.SetNetto1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(61, 68, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UMGEWAE", this.SetUmgewArbEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(69, 69, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ENTGART", this.SetEntgeltart, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(70, 77, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-1", this.SetBruttoArbEntgelt1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(78, 85, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-1", this.SetNettoArbEntgelt1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(86, 93, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 2", this.SetBeginn2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(94, 101, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 2", this.SetEnde2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(102, 109, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-2", this.SetBruttoArbEntgelt2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(110, 117, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-2", this.SetNettoArbEntgelt2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(118, 125, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 3", this.SetBeginn3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(126, 133, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 3", this.SetEnde3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(134, 141, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-3", this.SetBruttoArbEntgelt3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(142, 149, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-3", this.SetNettoArbEntgelt3, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(150, 157, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZKV", this.SetEinmalzahlungKv, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(158, 165, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZRV", this.SetEinmalzahlungRv, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(166, 173, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZALV", this.SetEinmalzahlungAv, BausteinGemeinsam.BauSteinTyp.Ohne));

                    break;
            }

            // The length check can only run after the switch, because Laenge depends on the
            // version. A shorter buffer is rejected. A longer one is accepted, and characters past
            // Laenge are not read by this block.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException($"Der Puffer für den \"{GetSteinTyp(this.SteinTyp)}\" muss mindestens {this.Laenge} Zeichen enthalten!");
            }

            // Every layout must end exactly at the block length. The last field's end position has
            // to equal Laenge, so a shifted or mistyped field position in a layout is caught here.
            // In the default layout, EZALV ends at 173 and Laenge is 173; in "08" it ends at 157;
            // in "09"/"10" at 165. If you add or move a field, update Laenge in the same case or
            // construction fails.
            if (this.Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // This must be assigned before the setter loop. Every setter reads this.CFeldHelper,
            // so if this line moved below the loop the first setter call would hit a null
            // reference.
            this.CFeldHelper = cFeldHelper;

            // Setters run in the order the fields were added. KE is always added first, so the
            // block identifier is checked before any value is read. Keep KE as the first Add in
            // every layout, or values could be set from a block with the wrong identifier.
            foreach (CFeld.Feld feld in cFeldHelper.Felder)
            {
                // Setter-Methode aufrufen (der Index ist nicht relevant)
                feld.Setter(feld.Name, 0);

                // Prüfen, ob die Kennung des Bausteins korrekt ist
                if (!this.KennungKorrekt)
                {
                    // When the identifier is wrong, the loop stops after the first field. All
                    // other value properties then stay null, and no exception is thrown, so
                    // callers must check KennungKorrekt before using the values.
                    break;
                }
            }
        }

        #region Properties

        /// <summary>
        /// Gets den Freistellungsbetrag als Brutto im DBAE.
        /// </summary>
        public string FreistBrutto { get; private set; }

        /// <summary>
        /// Gets den Freistellungsbetrag als Netto im DBAE.
        /// </summary>
        public string FreistNetto { get; private set; }

        /// <summary>
        /// Gets den Bruttobetrag während der Entgeltersatzleistung im DBAE.
        /// </summary>
        public string WaehrEelBrutto { get; private set; }

        /// <summary>
        /// Gets das Datum, bis zu dem Arbeitsentgelt weitergezahlt wird.
        /// </summary>
        public string WeiterGezArbEntgeltBis { get; private set; }

        /// <summary>
        /// Gets den Anfang des Zeitraums für den eine Bescheinigung ausgestellt wird (EAZ).
        /// </summary>
        public string Beginn1 { get; private set; }

        /// <summary>
        /// Gets das Ende des Zeitraums für den eine Bescheinigung ausgestellt wird (EAZ).
        /// </summary>
        public string Ende1 { get; private set; }

        /// <summary>
        /// Gets den Brutto-Arbeitsentgeltbetrag für den Zeitraum EAZ1.
        /// </summary>
        public string Brutto1 { get; private set; }

        /// <summary>
        /// Gets den Netto-Arbeitsentgeltbetrag für den Zeitraum EAZ1.
        /// </summary>
        public string Netto1 { get; private set; }

        /// <summary>
        /// Gets den Brutto-Arbeitsentgeltbetrag der umgewandelt wird im DBAE.
        /// </summary>
        public string UmgewArbEntgelt { get; private set; }

        /// <summary>
        /// Gets die Entgeltart des umzuwandelnden Arbeitentgeltes im DBAE.
        /// </summary>
        public string Entgeltart { get; private set; }

        /// <summary>
        /// Gets den Brutto-Arbeitsentgeltbetrag für den ersten (1.) zu bescheinigenden Zeitraum EAZ.
        /// </summary>
        public string BruttoArbEntgelt1 { get; private set; }

        /// <summary>
        /// Gets den Netto-Arbeitsentgeltbetrag für den ersten (1.) zu bescheinigenden Zeitraum EAZ.
        /// </summary>
        public string NettoArbEntgelt1 { get; private set; }

        /// <summary>
        /// Gets den Anfang des zweiten Zeitraums für den eine Bescheinigung ausgestellt wird (EAZ).
        /// </summary>
        public string Beginn2 { get; private set; }

        /// <summary>
        /// Gets das Ende des zweiten Zeitraums für den eine Bescheinigung ausgestellt wird (EAZ).
        /// </summary>
        public string Ende2 { get; private set; }

        /// <summary>
        /// Gets den Brutto-Arbeitsentgeltbetrag für den zweiten (2.) zu bescheinigenden Zeitraum EAZ.
        /// </summary>
        public string BruttoArbEntgelt2 { get; private set; }

        /// <summary>
        /// Gets den Netto-Arbeitsentgeltbetrag für den zweiten (2.) zu bescheinigenden Zeitraum EAZ.
        /// </summary>
        public string NettoArbEntgelt2 { get; private set; }

        /// <summary>
        /// Gets den Anfang des dritten Zeitraums für den eine Bescheinigung ausgestellt wird (EAZ).
        /// </summary>
        public string Beginn3 { get; private set; }

        /// <summary>
        /// Gets das Ende des dritten Zeitraums für den eine Bescheinigung ausgestellt wird (EAZ).
        /// </summary>
        public string Ende3 { get; private set; }

        /// <summary>
        /// Gets den Brutto-Arbeitsentgeltbetrag für den dritten (3.) zu bescheinigenden Zeitraum EAZ.
        /// </summary>
        public string BruttoArbEntgelt3 { get; private set; }

        /// <summary>
        /// Gets den Netto-Arbeitsentgeltbetrag für den dritten (3.) zu bescheinigenden Zeitraum EAZ.
        /// </summary>
        public string NettoArbEntgelt3 { get; private set; }

        /// <summary>
        /// Gets die Einmalzahlung für die Krankenversicherung.
        /// </summary>
        public string EinmalzahlungKv { get; private set; }

        /// <summary>
        /// Gets die Einmalzahlung für die Rentenversicherung.
        /// </summary>
        public string EinmalzahlungRv { get; private set; }

        /// <summary>
        /// Gets die Einmalzahlung für die Arbeitslosenversicherung.
        /// </summary>
        public string EinmalzahlungAv { get; private set; }

        #endregion

        #region Setter

        /// <summary>
        /// Setzt den Freistellungsbetrag als Brutto.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetFreistBrutto(string name, int index)
        {
            // This is only called from the default layout, so FreistBrutto is null for versions
            // "08", "09" and "10".
            this.FreistBrutto = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Freistellungsbetrag als Netto.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetFreistNetto(string name, int index)
        {
            // This is only called from the default layout, so FreistNetto is null for versions
            // "08", "09" and "10".
            this.FreistNetto = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Bruttobetrag während der Entgeltersatzleistung.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetWaehrEelBrutto(string name, int index)
        {
            // WAEHREEL-BRUTTO exists in all three layouts, at 5 to 12 in the older ones and at 21
            // to 28 in the default.
            this.WaehrEelBrutto = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Datum, bis zu dem Arbeitsentgelt weitergezahlt wird.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetWeiterGezArbEntgeltBis(string name, int index)
        {
            // Only the "09"/"10" layout registers this setter. For any other version
            // WeiterGezArbEntgeltBis stays null.
            this.WeiterGezArbEntgeltBis = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Beginn des ersten Zeitraums.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetBeginn1(string name, int index)
        {
            // Dates are kept as the raw 8-character field text.
            this.Beginn1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Ende des ersten Zeitraums.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetEnde1(string name, int index)
        {
            this.Ende1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Bruttobetrag für den ersten Zeitraum.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetBrutto1(string name, int index)
        {
            // The value is stored as the raw field string, not converted to a number. Any parsing
            // of amounts is left to the caller.
            this.Brutto1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Nettobetrag für den ersten Zeitraum.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetNetto1(string name, int index)
        {
            this.Netto1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das umgewandelte Arbeitsentgelt.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetUmgewArbEntgelt(string name, int index)
        {
            this.UmgewArbEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Entgeltart.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetEntgeltart(string name, int index)
        {
            // Entgeltart is always one character, because the field is 1 wide in every layout.
            this.Entgeltart = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Brutto-Arbeitsentgelt für den ersten Zeitraum.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetBruttoArbEntgelt1(string name, int index)
        {
            // In the "09"/"10" layout this is read under the name BRUTTOAE, and elsewhere under
            // BRUTTOAE-1.
            this.BruttoArbEntgelt1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Netto-Arbeitsentgelt für den ersten Zeitraum.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetNettoArbEntgelt1(string name, int index)
        {
            this.NettoArbEntgelt1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Beginn des zweiten Zeitraums.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetBeginn2(string name, int index)
        {
            this.Beginn2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Ende des zweiten Zeitraums.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetEnde2(string name, int index)
        {
            this.Ende2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Brutto-Arbeitsentgelt für den zweiten Zeitraum.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetBruttoArbEntgelt2(string name, int index)
        {
            // In the "09"/"10" layout this is read under the name BRUTTO-2, and elsewhere under
            // BRUTTOAE-2.
            this.BruttoArbEntgelt2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Netto-Arbeitsentgelt für den zweiten Zeitraum.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetNettoArbEntgelt2(string name, int index)
        {
            this.NettoArbEntgelt2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Beginn des dritten Zeitraums.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetBeginn3(string name, int index)
        {
            this.Beginn3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Ende des dritten Zeitraums.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetEnde3(string name, int index)
        {
            this.Ende3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Brutto-Arbeitsentgelt für den dritten Zeitraum.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetBruttoArbEntgelt3(string name, int index)
        {
            // In the "09"/"10" layout this is read under the name BRUTTO-3, and elsewhere under
            // BRUTTOAE-3.
            this.BruttoArbEntgelt3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das Netto-Arbeitsentgelt für den dritten Zeitraum.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetNettoArbEntgelt3(string name, int index)
        {
            this.NettoArbEntgelt3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Einmalzahlung für die Krankenversicherung.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetEinmalzahlungKv(string name, int index)
        {
            // The three one-off payment fields are always the last 24 characters of the block in
            // every layout, with health insurance first.
            this.EinmalzahlungKv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Einmalzahlung für die Rentenversicherung.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetEinmalzahlungRv(string name, int index)
        {
            this.EinmalzahlungRv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Einmalzahlung für die Arbeitslosenversicherung.
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index</param>
        private void SetEinmalzahlungAv(string name, int index)
        {
            // EZALV is the last field in every layout, so its end position is the one checked
            // against Laenge.
            this.EinmalzahlungAv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
    }
}
