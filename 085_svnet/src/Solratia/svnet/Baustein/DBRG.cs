using System.Collections.Generic;
using Solratia.svnet.BausteinSub;
using Solratia.svnet.Feld;
using static Solratia.svnet.Baustein.BausteinGemeinsam;

namespace Solratia.svnet.Baustein
{
   /// <summary>
   /// Beschreibung des Rentenversicherungsbausteins DBRG
   /// </summary>
   public class DBRG : BausteinGemeinsam
   {
      /// <summary>
      /// Liste der Rentenversicherungs-Daten
      /// </summary>
      public List<DBRGRG> RgDaten;
      /// <summary>
      /// Initialisierung des Bausteines
      /// </summary>
      /// <param name="zeile">Der komplette Datenpuffer</param>
      /// <param name="offset">Der Offset</param>
      public DBRG(string zeile, int offset)
      {
         // The type is set first so the exception text can name the module.
         SteinTyp = BauSteinTyp.DBRG;

         if (string.IsNullOrEmpty(zeile))
         {
            throw new System.ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" " +
                                                 "darf nicht leer sein!");
         }

         // The fixed part is 208 characters. The repeating sub-records follow directly after it
         // and are not counted here.
         Laenge = 208;
         OffSet = offset;
         MaxAnzahl = 1;
         Anzahl = 1;
         // LaengeRg starts at 0 and afterwards holds the summed length of all sub-records read.
         // That covers the fixed part of 208 plus whatever follows it.
         LaengeRg = 0;

         Zeile = zeile;
         // The list is created before parsing, so it is empty rather than null when the identifier
         // is wrong or AnzahlRg is 0.
         RgDaten = new List<DBRGRG>();

         var c_Field = new CFeld(Zeile, OffSet);
         // KE is first so that a wrong identifier stops parsing before any other field is read.
         c_Field.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", SetZeitraumEnde, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(21, 23, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PERSGR", SetPersonenGruppe, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(24, 25, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZLTG", SetAnzahlDerTage, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(26, 26, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", SetWaehrung, BauSteinTyp.Ohne));
         // EG is six numeric positions, 27..32, kept as the raw string.
         c_Field.Add(new CFeld.Feld(27, 32, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EG", SetEntgelt, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(33, 36, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BYGR", SetBeitragsgruppe, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(37, 51, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAG", SetBbnrArbeitgeber, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(52, 66, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRKK", SetBbnrKrankenkasse, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(67, 94, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NABE1", SetName1, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(95, 122, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NABE2", SetName2, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(123, 150, 28, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "STR", SetStrasse, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(151, 155, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", SetPostleitzahl, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(156, 187, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "OT", SetOrt, BauSteinTyp.Ohne));
         c_Field.Add(new CFeld.Feld(188, 206, 19, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PZB", SetPzb, BauSteinTyp.Ohne));
         // ANRG ends at 208 and so closes the fixed part. It holds the repeat count that drives
         // the sub-record loop below, and it must be parsed before that loop runs.
         c_Field.Add(new CFeld.Feld(207, 208, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANRG", SetAnzahlRg, BauSteinTyp.Ohne));

         // Only the fixed part is checked against the buffer length here. Nothing in this
         // constructor checks room for the sub-records.
         if (Zeile.Length < Laenge)
         {
            throw new System.ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" " +
                                               $@"muss mindestens {Laenge} Zeichen enthalten!");
         }

         // This throws if the field table no longer ends exactly at Laenge.
         if (Laenge != c_Field.Felder[c_Field.Felder.Count - 1].StelleBis)
         {
            throw new System.ArgumentException($@"Die Länge des ""{GetSteinTyp(SteinTyp)}"" ist falsch definiert");
         }
         
         // This must be set before the setters run, since each one reads through CFeldHelper.
         CFeldHelper = c_Field;

         foreach (var field in c_Field.Felder)
         {
            // The loop uses break instead of return, so control falls through to the sub-record
            // loop. That loop exits at once while KennungKorrekt is false.
            field.Setter.Invoke(field.Name, 0);
            if(!KennungKorrekt)
               break;
         }

         // AnzahlRg is set by SetAnzahlRg from ANRG. With 0, no sub-records are read and LaengeRg
         // stays 0.
         for (int i = 0; i < AnzahlRg; i++)
         {
            // This stops adding sub-records while KennungKorrekt is false.
            if(!KennungKorrekt)
               break;

            // Every sub-record receives the same start, OffSet + Laenge, plus its index i. For
            // example, with offset 10 the start passed is always 218.
            var rentenversicherungsDaten = new DBRGRG(Zeile, OffSet + Laenge, i);
            RgDaten.Add(rentenversicherungsDaten);
            // The lengths are summed so the caller can tell how far the fixed part and its repeats
            // reach. Three sub-records add three lengths.
            LaengeRg += rentenversicherungsDaten.Laenge;
         }
      }

      #region Public Properties

      /// <summary>
      /// DBRG / Zeitraum Beginn
      /// </summary>
      public string ZeitraumBeginn { get; private set; }

      /// <summary>
      /// DBRG / Zeitraum Ende
      /// </summary>
      public string ZeitraumEnde { get; private set; }

      /// <summary>
      /// DBRG / Personengruppe
      /// </summary>
      public string PersonenGruppe { get; private set; }

      /// <summary>
      /// DBRG / Anzahl der Tage
      /// </summary>
      public string AnzahlDerTage { get; private set; }

      /// <summary>
      /// DBRG / Währung
      /// </summary>
      public string Waehrung { get; private set; }

      /// <summary>
      /// DBRG / Entgelt
      /// </summary>
      public string Entgelt { get; private set; }

      /// <summary>
      /// DBRG / Beitragsgruppe
      /// </summary>
      public string Beitragsgruppe { get; private set; }

      /// <summary>
      /// DBRG / Betriebsnummer Arbeitgeber
      /// </summary>
      public string BbnrArbeitgeber { get; private set; }

      /// <summary>
      /// DBRG / Betriebsnummer Krankenkasse
      /// </summary>
      public string BbnrKrankenkasse { get; private set; }

      /// <summary>
      /// DBRG / Name1
      /// </summary>
      public string Name1 { get; private set; }

      /// <summary>
      /// DBRG / Name2
      /// </summary>
      public string Name2 { get; private set; }

      /// <summary>
      /// DBRG / Strasse
      /// </summary>
      public string Strasse { get; private set; }

      /// <summary>
      /// DBRG / Postleitzahl
      /// </summary>
      public string Postleitzahl { get; private set; }

      /// <summary>
      /// DBRG / Ort
      /// </summary>
      public string Ort { get; private set; }

      /// <summary>
      /// DBRG / PZB
      /// </summary>
      public string Pzb { get; private set; }

      /// <summary>
      /// DBRG / Anzahl Wiederholung
      /// </summary>
      public int AnzahlRg { get; private set; }
      /// <summary>
      /// DBRG / Länge der Rg
      /// </summary>
      public int LaengeRg { get; private set; }


      #endregion Public Properties

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetZeitraumBeginn(string name, int index)
      {
         ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetZeitraumEnde(string name, int index)
      {
         ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetPersonenGruppe(string name, int index)
      {
         PersonenGruppe = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetAnzahlDerTage(string name, int index)
      {
         AnzahlDerTage = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetWaehrung(string name, int index)
      {
         Waehrung = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetEntgelt(string name, int index)
      {
         Entgelt = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetBeitragsgruppe(string name, int index)
      {
         Beitragsgruppe = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetBbnrArbeitgeber(string name, int index)
      {
         BbnrArbeitgeber = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetBbnrKrankenkasse(string name, int index)
      {
         BbnrKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetName1(string name, int index)
      {
         Name1 = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetName2(string name, int index)
      {
         Name2 = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetStrasse(string name, int index)
      {
         Strasse = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetPostleitzahl(string name, int index)
      {
         Postleitzahl = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetOrt(string name, int index)
      {
         Ort = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetPzb(string name, int index)
      {
         Pzb = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetAnzahlRg(string name, int index)
      {
         // This is parsed as an int, unlike the other fields, because it serves as the loop bound
         // for the sub-records.
         AnzahlRg = CFeldHelper.GetFieldValueToInt(name, index);
      } 
   }
}
