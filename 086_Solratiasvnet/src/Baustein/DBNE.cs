/*
 * Reads and writes one fixed-width DBNE record whose field layout depends on a version string.
 * SetFelder builds a CFeld table of positioned field definitions and sets Laenge to the layout's
 * total width. Each definition is tied to a private setter and to the matching property's current
 * value. The parsing constructor checks the line against that table, stores the table in
 * CFeldHelper and then runs every setter in order, so each setter copies its slice from
 * CFeldHelper into a string property. ToString(versionsNr) goes the other way: it rebuilds the
 * table from the current property values and concatenates each field's formatted value.
 */
using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
  /// <summary>
  /// 2.2.7.3.8	DBNE(Beschäftigungsmerkmale Nebenerwerb)
  /// </summary>
  public class DBNE : BausteinGemeinsam
  {
    /// <summary>
    /// Builds a record for output: only SteinTyp is set here, the properties stay unset until
    /// assigned, and ToString(versionsNr) writes whatever values they hold at that point.
    /// </summary>
    public DBNE()
    {
      SteinTyp = BausteinGemeinsam.BauSteinTyp.DBNE;
    }

    /// <summary>
    /// Parses zeile with the layout chosen by versionsNrDSNE: "03" and "02" give 100-character
    /// layouts, and any other value, null included, falls to the 88-character default. Throws
    /// ArgumentException when zeile is null or empty, when it is shorter than Laenge, or when the
    /// layout's last end position differs from Laenge.
    /// </summary>
    public DBNE(string zeile, int offset, string versionsNrDSNE)
    {
      // SteinTyp is set before the empty check because the error message below calls
      // GetSteinTyp(SteinTyp).
      SteinTyp = BausteinGemeinsam.BauSteinTyp.DBNE;
      if (string.IsNullOrEmpty(zeile))
      {
        throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      }
      this.OffSet = offset;
      //Hier stehen immer die Maximalen Werte drin
      this.MaxAnzahl = 1;
      // Setters are called with occurrence index 0 below, the single occurrence these counts
      // describe.
      this.Anzahl = 1;
      // Zeile must be set before SetFelder, since SetFelder builds its CFeld from this.Zeile and
      // this.OffSet.
      this.Zeile = zeile;

      //Felder bestimmen
      CFeld cFeldH = SetFelder(versionsNrDSNE);
      //prüfen ob die Zeile lang genug ist für die definierten Felder
      if (this.Zeile.Length < this.Laenge)
      {
        // Laenge is only known after SetFelder has run, so this check must follow it; with version
        // "03" a 99-character line is rejected here, while a line of 100 or more characters
        // passes.
        throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), this.Laenge));
      }
      //Prüfen ob die Breite im CFeld der Struktur entspricht.
      if (this.Laenge != cFeldH.Felder[cFeldH.Felder.Count - 1].StelleBis)
      {
        // Checks the table rather than the input: each layout runs without gaps from position 1
        // and must end exactly at Laenge (100 for "02" and "03", 88 otherwise), so a mismatch
        // means the field list and Laenge disagree.
        throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
      }

      // Must come before the loop, because every setter reads through this.CFeldHelper and needs
      // it to point at the table just built.
      this.CFeldHelper = cFeldH;
      //Felder parsen
      foreach (CFeld.Feld item in cFeldH.Felder)
      {
        // Runs the field's setter delegate with its name and index 0; for "AVEND" this is
        // SetArbeitsVertragEnde, which stores the text at positions 5–12 in ArbeitsVertragEnde.
        // Fields run in table order, so KE (positions 1–4) goes first.
        item.Setter(item.Name, 0);
        // Checked after every setter: as soon as KennungKorrekt is false, the remaining fields are
        // skipped and their properties keep the values they had before.
        if (!this.KennungKorrekt)
        {
          //frühzeitig aussteigen wenn Kennung nicht stimmt
          break;
        }
      }
    }

    #region --- 1 zu 1 Zugriffe ---

    /// <summary>
    /// These properties receive a field's text as GetFieldValueToString returns it when parsing,
    /// and supply the field values when ToString(versionsNr) rebuilds the table.
    /// </summary>
    public string ArbeitsVertragEnde { get; set; }


    public string MeldemonatBeginn { get; set; }


    public string MeldemonatEnde { get; set; }

    /// <summary>
    /// TTSC belongs only to the default layout, at positions 29–37; in "02" and "03" those
    /// positions are RESERVE1.
    /// </summary>
    public string TaetigkeitsSchluessel { get; set; }

    public string SvBruttoLaufend { get; set; }


    public string SvBruttoEinmal { get; set; }


    public string BeginnSvBruttoEinmal { get; set; }


    public string EndeSvBruttoEinmal { get; set; }

    public string NettoLaufend { get; set; }


    /// <summary>
    /// NETTOEINMAL (positions 84–93) exists only in "02" and "03"; in the default layout positions
    /// 84–87 hold AZWOECH.
    /// </summary>
    public string NettoEinmal { get; set; }


    public string ArbeitszeitWoechentlich { get; set; }


    /// <summary>
    /// TTAUFENT occupies position 98 only in version "03"; in "02" that position is RESERVE2, and
    /// the default layout has no such field.
    /// </summary>
    public string TaetigkeitMitAufwandsentsch { get; set; }


    public string FortdauerBeschaeftigungsverhaeltnis { get; set; }


    /// <summary>
    /// BVUNFORTU is the last position, 100, in "02" and "03" and is absent from the default layout,
    /// which ends with BVUNVFORT at 88.
    /// </summary>
    public string FortdauerBeschaeftigungsverhaeltnisUnter165 { get; set; }


    public string Reserve1 { get; set; }


    public string Reserve2 { get; set; }

    #endregion --- 1 zu 1 Zugriffe ---

    #region --- interne Funktionen ---

    /// <summary>
    /// Felder setzen
    /// </summary>
    /// <param name="versionsNrDSNE"></param>
    /// <returns></returns>
    private CFeld SetFelder(string versionsNrDSNE)
    {
      // A fresh table is built on every call; each entry gets start, end and width (width = end −
      // start + 1, e.g. 38..47 gives 10), data type, requirement kind, short name, setter and the
      // property's value at this moment.
      CFeld cFeldH = new CFeld(this.Zeile, this.OffSet);

      // Matching is exact string comparison, so "3" or " 03" do not match and take the default
      // layout.
      switch (versionsNrDSNE)
      {
        case "03":
          // Version "03" has 15 fields and the same positions as "02" except position 98, which
          // here is TTAUFENT instead of RESERVE2.
          this.Laenge = 100;
          //Kennung (2.2.7.3.8.7.1)
          cFeldH.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Arbeitsvertrag (Beschäftigungsmerkmale Nebenerwerb (DBNE)) Ende (2.2.7.3.8.7.3)
          cFeldH.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AVEND", SetArbeitsVertragEnde, this.ArbeitsVertragEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Meldemonat in ISO-Form Beginn (2.2.7.3.8.7.4)
          cFeldH.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATBEG", SetMeldemonatBeginn, this.MeldemonatBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Meldemonat in ISO-Form Ende (2.2.7.3.8.7.5)
          cFeldH.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATEND", SetMeldemonatEnde, this.MeldemonatEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
          //RESERVE 1 (2.2.7.3.8.7.6)
          cFeldH.Add(new CFeld.Feld(29, 37, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE1", SetReserve1, this.Reserve1, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Laufendes sozialversicherungsrelevantes Brutto (Beschäftigungsmerkmale Nebenerwerb (DBNE)) (2.2.7.3.8.7.8)
          cFeldH.Add(new CFeld.Feld(38, 47, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGLF", SetSvBruttoLaufend, this.SvBruttoLaufend, BausteinGemeinsam.BauSteinTyp.Ohne));
          //SV_Brutto aus einmaliger Zahlung (2.2.7.3.8.7.9)
          cFeldH.Add(new CFeld.Feld(48, 57, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "SVBREGE", SetSvBruttoEinmal, this.SvBruttoEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Einmalzahlung Beginn (2.2.7.3.8.7.11)
          cFeldH.Add(new CFeld.Feld(58, 65, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGEBEG", SetBeginnSvBruttoEinmal, this.BeginnSvBruttoEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Einmalzahlung Ende (2.2.7.3.8.7.12)
          cFeldH.Add(new CFeld.Feld(66, 73, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGEEND", SetEndeSvBruttoEinmal, this.EndeSvBruttoEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
          //SOLL-Nettoarbeitsentgelt laufend (2.2.7.3.8.7.14)
          cFeldH.Add(new CFeld.Feld(74, 83, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTOLFD", SetNettoLaufend, this.NettoLaufend, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Nettoarbeitsentgelt einmalig (Beschäftigungsmerkmale Nebenerwerb (DBNE)) (2.2.7.3.8.7.15)
          cFeldH.Add(new CFeld.Feld(84, 93, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOEINMAL", SetNettoEinmal, this.NettoEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
          //AZWOECH (2.2.7.3.8.7.16)
          cFeldH.Add(new CFeld.Feld(94, 97, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AZWOECH", SetArbeitszeitWoechentlich, this.ArbeitszeitWoechentlich, BausteinGemeinsam.BauSteinTyp.Ohne));
          //TTAUFENT (2.2.7.3.8.7.17)
          cFeldH.Add(new CFeld.Feld(98, 98, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "TTAUFENT", SetTaetigkeitMitAufwandsentsch, this.TaetigkeitMitAufwandsentsch, BausteinGemeinsam.BauSteinTyp.Ohne));
          //BVUNVFORT (2.2.7.3.8.7.19)
          cFeldH.Add(new CFeld.Feld(99, 99, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVUNVFORT", SetFortdauerBeschaeftigungsverhaeltnis, this.FortdauerBeschaeftigungsverhaeltnis, BausteinGemeinsam.BauSteinTyp.Ohne));
          //BVUNFORTU (2.2.7.3.8.7.20)		
          cFeldH.Add(new CFeld.Feld(100, 100, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVUNFORTU", SetFortdauerBeschaeftigungsverhaeltnisUnter165, this.FortdauerBeschaeftigungsverhaeltnisUnter165, BausteinGemeinsam.BauSteinTyp.Ohne));
          break;
        case "02":
          // Version "02" has 15 fields up to position 100, with RESERVE2 at 98 and several fields
          // marked MussangabeBedingungen.
          this.Laenge = 100;
          //Kennung (2.2.7.3.8.7.1)
          cFeldH.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Arbeitsvertrag (Beschäftigungsmerkmale Nebenerwerb (DBNE)) Ende (2.2.7.3.8.7.3)
          cFeldH.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AVEND", SetArbeitsVertragEnde, this.ArbeitsVertragEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Meldemonat in ISO-Form Beginn (2.2.7.3.8.7.4)
          cFeldH.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATBEG", SetMeldemonatBeginn, this.MeldemonatBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Meldemonat in ISO-Form Ende (2.2.7.3.8.7.5)
          cFeldH.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATEND", SetMeldemonatEnde, this.MeldemonatEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
          //RESERVE 1 (2.2.7.3.8.7.6)
          cFeldH.Add(new CFeld.Feld(29, 37, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE1", SetReserve1, this.Reserve1, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Laufendes sozialversicherungsrelevantes Brutto (Beschäftigungsmerkmale Nebenerwerb (DBNE)) (2.2.7.3.8.7.8)
          cFeldH.Add(new CFeld.Feld(38, 47, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGLF", SetSvBruttoLaufend, this.SvBruttoLaufend, BausteinGemeinsam.BauSteinTyp.Ohne));
          //SV_Brutto aus einmaliger Zahlung (2.2.7.3.8.7.9)
          cFeldH.Add(new CFeld.Feld(48, 57, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "SVBREGE", SetSvBruttoEinmal, this.SvBruttoEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Einmalzahlung Beginn (2.2.7.3.8.7.11)
          cFeldH.Add(new CFeld.Feld(58, 65, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGEBEG", SetBeginnSvBruttoEinmal, this.BeginnSvBruttoEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Einmalzahlung Ende (2.2.7.3.8.7.12)
          cFeldH.Add(new CFeld.Feld(66, 73, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGEEND", SetEndeSvBruttoEinmal, this.EndeSvBruttoEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
          //SOLL-Nettoarbeitsentgelt laufend (2.2.7.3.8.7.14)
          cFeldH.Add(new CFeld.Feld(74, 83, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTOLFD", SetNettoLaufend, this.NettoLaufend, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Nettoarbeitsentgelt einmalig (Beschäftigungsmerkmale Nebenerwerb (DBNE)) (2.2.7.3.8.7.15)
          cFeldH.Add(new CFeld.Feld(84, 93, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOEINMAL", SetNettoEinmal, this.NettoEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
          //AZWOECH (2.2.7.3.8.7.16)
          cFeldH.Add(new CFeld.Feld(94, 97, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AZWOECH", SetArbeitszeitWoechentlich, this.ArbeitszeitWoechentlich, BausteinGemeinsam.BauSteinTyp.Ohne));
          //RESERVE 2 (2.2.7.3.8.7.18)
          cFeldH.Add(new CFeld.Feld(98, 98, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE2", SetReserve2, this.Reserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
          //BVUNVFORT (2.2.7.3.8.7.19)	
          cFeldH.Add(new CFeld.Feld(99, 99, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVUNVFORT", SetFortdauerBeschaeftigungsverhaeltnis, this.FortdauerBeschaeftigungsverhaeltnis, BausteinGemeinsam.BauSteinTyp.Ohne));
          //BVUNFORTU (2.2.7.3.8.7.20)			
          cFeldH.Add(new CFeld.Feld(100, 100, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVUNFORTU", SetFortdauerBeschaeftigungsverhaeltnisUnter165, this.FortdauerBeschaeftigungsverhaeltnisUnter165, BausteinGemeinsam.BauSteinTyp.Ohne));
          break;

        default:
          // Fallback for every other version string: 12 fields ending at 88. Every field except KE
          // is marked Kannangabe, and positions 29–37 carry TTSC rather than a reserve field.
          this.Laenge = 88;
          //Kennung (2.2.7.3.8.7.1)
          cFeldH.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, this.Kennung, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Arbeitsvertrag (Beschäftigungsmerkmale Nebenerwerb (DBNE)) Ende (2.2.7.3.8.7.3)
          cFeldH.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVEND", SetArbeitsVertragEnde, this.ArbeitsVertragEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Meldemonat in ISO-Form Beginn (2.2.7.3.8.7.4)
          cFeldH.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATBEG", SetMeldemonatBeginn, this.MeldemonatBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Meldemonat in ISO-Form Ende (2.2.7.3.8.7.5)
          cFeldH.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATEND", SetMeldemonatEnde, this.MeldemonatEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Tätigkeitsschlüssel (Beschäftigungsmerkmale Nebenerwerb (DBNE)) (2.2.7.3.8.7.7)
          cFeldH.Add(new CFeld.Feld(29, 37, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "TTSC", SetTaetigkeitsSchluessel, this.TaetigkeitsSchluessel, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Laufendes sozialversicherungsrelevantes Brutto (Beschäftigungsmerkmale Nebenerwerb (DBNE)) (2.2.7.3.8.7.8)
          cFeldH.Add(new CFeld.Feld(38, 47, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SVBREGLF", SetSvBruttoLaufend, this.SvBruttoLaufend, BausteinGemeinsam.BauSteinTyp.Ohne));
          //SV_Brutto aus einmaliger Zahlung (2.2.7.3.8.7.9)
          cFeldH.Add(new CFeld.Feld(48, 57, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SVBREGE", SetSvBruttoEinmal, this.SvBruttoEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Einmalzahlung Beginn (2.2.7.3.8.7.11)
          cFeldH.Add(new CFeld.Feld(58, 65, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SVBREGEBEG", SetBeginnSvBruttoEinmal, this.BeginnSvBruttoEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
          //Einmalzahlung Ende (2.2.7.3.8.7.12)
          cFeldH.Add(new CFeld.Feld(66, 73, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SVBREGEEND", SetEndeSvBruttoEinmal, this.EndeSvBruttoEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
          //SOLL-Nettoarbeitsentgelt laufend (2.2.7.3.8.7.14)
          cFeldH.Add(new CFeld.Feld(74, 83, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "NETTOLFD", SetNettoLaufend, this.NettoLaufend, BausteinGemeinsam.BauSteinTyp.Ohne));
          //AZWOECH (2.2.7.3.8.7.16)
          cFeldH.Add(new CFeld.Feld(84, 87, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZWOECH", SetArbeitszeitWoechentlich, this.ArbeitszeitWoechentlich, BausteinGemeinsam.BauSteinTyp.Ohne));
          //BVUNVFORT (2.2.7.3.8.7.19)
          cFeldH.Add(new CFeld.Feld(88, 88, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BVUNVFORT", SetFortdauerBeschaeftigungsverhaeltnis, this.FortdauerBeschaeftigungsverhaeltnis, BausteinGemeinsam.BauSteinTyp.Ohne));
          break;
      }

      // Laenge has already been set as a side effect; the constructor's length checks depend on
      // that assignment.
      return cFeldH;
    }


    /// <summary>
    /// Each setter below follows this pattern: it is reached through its Feld's delegate and copies
    /// the named field's text at the given index from CFeldHelper into its property. In this class
    /// CFeldHelper is assigned only by the parsing constructor, which is where the setters run.
    /// </summary>
    private void SetArbeitsVertragEnde(string name, int index)
    {
      this.ArbeitsVertragEnde = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    private void SetMeldemonatBeginn(string name, int index)
    {
      this.MeldemonatBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    private void SetMeldemonatEnde(string name, int index)
    {
      this.MeldemonatEnde = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    /// <summary>
    /// Registered only in the default layout, so parsing a "02" or "03" line leaves
    /// TaetigkeitsSchluessel untouched.
    /// </summary>
    private void SetTaetigkeitsSchluessel(string name, int index)
    {
      this.TaetigkeitsSchluessel = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    private void SetSvBruttoLaufend(string name, int index)
    {
      this.SvBruttoLaufend = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    private void SetSvBruttoEinmal(string name, int index)
    {
      this.SvBruttoEinmal = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    private void SetBeginnSvBruttoEinmal(string name, int index)
    {
      this.BeginnSvBruttoEinmal = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    private void SetEndeSvBruttoEinmal(string name, int index)
    {
      this.EndeSvBruttoEinmal = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    private void SetNettoLaufend(string name, int index)
    {
      this.NettoLaufend = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    /// <summary>
    /// Registered only in the "02" and "03" layouts; the default layout never sets NettoEinmal.
    /// </summary>
    private void SetNettoEinmal(string name, int index)
    {
      this.NettoEinmal = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    private void SetArbeitszeitWoechentlich(string name, int index)
    {
      this.ArbeitszeitWoechentlich = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    /// <summary>
    /// Registered only in the "03" layout, at position 98.
    /// </summary>
    private void SetTaetigkeitMitAufwandsentsch(string name, int index)
    {
      this.TaetigkeitMitAufwandsentsch = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    private void SetFortdauerBeschaeftigungsverhaeltnis(string name, int index)
    {
      this.FortdauerBeschaeftigungsverhaeltnis = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    /// <summary>
    /// Registered only in the "02" and "03" layouts, at position 100.
    /// </summary>
    private void SetFortdauerBeschaeftigungsverhaeltnisUnter165(string name, int index)
    {
      this.FortdauerBeschaeftigungsverhaeltnisUnter165 = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    /// <summary>
    /// Registered in "02" and "03" at positions 29–37, where the default layout reads TTSC instead.
    /// </summary>
    private void SetReserve1(string name, int index)
    {
      this.Reserve1 = this.CFeldHelper.GetFieldValueToString(name, index);
    }


    /// <summary>
    /// Registered only in the "02" layout, at position 98.
    /// </summary>
    private void SetReserve2(string name, int index)
    {
      this.Reserve2 = this.CFeldHelper.GetFieldValueToString(name, index);
    }

    #endregion --- interne Funktionen ---

    /// <summary>
    /// Zurückliefern der Bauinhalte in einen String
    /// </summary>
    /// <param name="versionsNr"></param>
    /// <returns></returns>
    public string ToString(string versionsNr)
    {
      // Must precede SetFelder, which captures this.Kennung into the KE field; set afterwards, the
      // old value would reach the output.
      this.Kennung = GetSteinTyp(this.SteinTyp);
      // Rebuilding reads every property's current value and overwrites Laenge with the width for
      // versionsNr, which may differ from the version used when parsing; CFeldHelper is not
      // replaced.
      CFeld cFeldH = SetFelder(versionsNr);
      var sb = new StringBuilder(string.Empty);
      foreach (CFeld.Feld item in cFeldH.Felder)
      {
        // Fields are appended in table order, which is ascending position, and GetFieldValue
        // formats each field from its name and the value SetFelder captured.
        sb.Append(cFeldH.GetFieldValue(item.Name, item.FieldValue));
      }
      return sb.ToString();
    }
  }
}
