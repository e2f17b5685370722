using Solratia.svnet.Feld;
using static Solratia.svnet.Baustein.BausteinGemeinsam;

namespace Solratia.svnet.Baustein
{
   /// <summary>
   /// Beschreibung des Personenbausteins DBPS
   /// </summary>
   public class DBPS : BausteinGemeinsam
   {
      /// <summary>
      /// Initialisierung des Bausteines
      /// </summary>
      /// <param name="zeile">Der komplette Datenpuffer</param>
      /// <param name="offset">Der Offset</param>
      public DBPS(string zeile, int offset)
      {
         // The type is set first so both exception messages can name the module.
         SteinTyp = BauSteinTyp.DBPS;

         // A null or empty buffer is rejected before any field table is built.
         if (string.IsNullOrEmpty(zeile))
         {
            throw new System.ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" " +
                                                "darf nicht leer sein!");
         }

         // The fixed module length is 37 characters. It has to match the end of RESERVE2, the last
         // field below.
         Laenge = 37;
         OffSet = offset;
         MaxAnzahl = 1;
         Anzahl = 1;

         Zeile = zeile;
         // Positions are taken relative to OffSet within the complete buffer Zeile.
         CFeld cField = new CFeld(Zeile, OffSet);
         // KE must stay the first field, because the loop stops as soon as the identifier check
         // fails.
         cField.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
         cField.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung, BauSteinTyp.Ohne));
         // This is a one-digit numeric field at position 6. It is still stored as a string, not
         // parsed.
         cField.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZSOZA", SetKennzSozialAusgleich, BauSteinTyp.Ohne));
         cField.Add(new CFeld.Feld(7, 14, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn, BauSteinTyp.Ohne));
         cField.Add(new CFeld.Feld(15, 22, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, BauSteinTyp.Ohne));
         // The two reserve fields pad the module to 37: 8 characters at 15..22, then 15 characters
         // at 23..37.
         cField.Add(new CFeld.Feld(23, 37, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, BauSteinTyp.Ohne));

         // Only the total buffer length is checked against Laenge; the offset is not added.
         if (Zeile.Length < Laenge)
         {
            throw new System.ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" " +
                                               $@"muss mindestens {Laenge} Zeichen enthalten!");
         }

         // This throws if the last field's StelleBis drifts from Laenge after the field table is
         // edited.
         if (Laenge != cField.Felder[cField.Felder.Count - 1].StelleBis)
         {
            throw new System.ArgumentException($@"Die Länge des ""{GetSteinTyp(SteinTyp)}"" ist falsch definiert");
         }

         // The setters read through CFeldHelper, so it has to be set before they are invoked.
         CFeldHelper = cField;

         foreach (var field in cField.Felder)
         {
            // With a wrong identifier the constructor returns early, and all later properties stay
            // null.
            field.Setter.Invoke(field.Name, 0);
            if (!KennungKorrekt)
               return;
         }
      }

      #region Public Properties

      /// <summary>
      /// DBPS / Kennzeichen Stornierung
      /// </summary>
      public string Stornierung { get; private set; }

      /// <summary>
      /// DBPS / Kennzeichen Sozialausgleich
      /// </summary>
      public string KennzSozialAusgleich { get; private set; }

      /// <summary>
      /// DBPS / Zeitraum Beginn
      /// </summary>
      public string ZeitraumBeginn { get; private set; }

      /// <summary>
      /// DBPS / Reserve1
      /// </summary>
      public string Reserve1 { get; private set; }

      /// <summary>
      /// DBPS / Reserve2
      /// </summary>
      public string Reserve2 { get; private set; }

      #endregion Public Properties

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetStornierung(string name, int index)
      {
         Stornierung = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetKennzSozialAusgleich(string name, int index)
      {
         KennzSozialAusgleich = CFeldHelper.GetFieldValueToString(name, index);
      }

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
      private void SetReserve1(string name, int index)
      {
         Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetReserve2(string name, int index)
      {
         Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
      } 
   }
}
