using Solratia.svnet.Feld;
using static Solratia.svnet.Baustein.BausteinGemeinsam;

namespace Solratia.svnet.Baustein
{
   /// <summary>
   /// Beschreibung des Namenbausteins DBNA
   /// </summary>
   public class DBNA : BausteinGemeinsam
   {
      #region Public Constructors

      /// <summary>
      /// Initialisierung des Bausteines
      /// </summary>
      /// <param name="zeile">Der komplette Datenpuffer</param>
      /// <param name="offset">Der Offset</param>
      public DBNA(string zeile, int offset)
      {
         // The type is set before any check so the exception text can name the module through
         // GetSteinTyp.
         SteinTyp = BauSteinTyp.DBNA;
         if (string.IsNullOrEmpty(zeile))
         {
            throw new System.ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" " +
                                                "darf nicht leer sein!");
         }

         // The fixed module length is 125 characters. It must equal the StelleBis of the last
         // registered field, which the check further down enforces.
         Laenge = 125;
         OffSet = offset;
         MaxAnzahl = 1;
         Anzahl = 1;

         // The whole buffer is kept, not a slice. Field positions are read relative to OffSet
         // inside it.
         Zeile = zeile;
         var cField = new CFeld(Zeile, OffSet);

         // Positions are 1-based and inclusive, so width = StelleBis - StelleVon + 1. For example,
         // 5..34 gives 30. The identifier KE comes first so that a wrong module can stop the loop
         // before any other field is read.
         cField.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
         cField.Add(new CFeld.Feld(5, 34, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "FMNA", SetFamilienName, BauSteinTyp.Ohne));
         cField.Add(new CFeld.Feld(35, 64, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VONA", SetVorName, BauSteinTyp.Ohne));
         cField.Add(new CFeld.Feld(65, 84, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VOSA", SetVorsatz, BauSteinTyp.Ohne));
         cField.Add(new CFeld.Feld(85, 104, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAZU", SetZusatz, BauSteinTyp.Ohne));
         cField.Add(new CFeld.Feld(105, 124, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "TITEL", SetTitel, BauSteinTyp.Ohne));
         // This last field ends at 125, which is what makes the length check below pass. Adding or
         // widening a field means changing Laenge as well.
         cField.Add(new CFeld.Feld(125, 125, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "KENNZAB", SetAenderung, BauSteinTyp.Ohne));

         // The buffer length is compared with Laenge alone, not with OffSet + Laenge.
         if (Zeile.Length < Laenge)
         {
            throw new System.ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" " +
                                               $@"muss mindestens {Laenge} Zeichen enthalten!");
         }

         // This guards the field table against disagreeing with Laenge, and throws before any
         // setter runs.
         if (Laenge != cField.Felder[cField.Felder.Count - 1].StelleBis)
         {
            throw new System.ArgumentException($@"Die Länge des ""{GetSteinTyp(SteinTyp)}"" ist falsch definiert");
         }
         // This must be assigned before the loop, because every setter reads through CFeldHelper.
         CFeldHelper = cField; 

         foreach (var field in cField.Felder)
         {
            // Every setter is called with index 0, since this module occurs only once (MaxAnzahl =
            // 1). Once KennungKorrekt is false, the remaining fields are never set and keep their
            // default null.
            field.Setter.Invoke(field.Name, 0);
            if(!KennungKorrekt)
               return;
         }
      }
      #endregion Public Constructors


      #region Public Properties
      /// <summary>
      /// DBNA / Familienname des Versicherten
      /// </summary>
      public string FamilienName { get; private set; }

      /// <summary>
      /// DBNA / Vorname des Versicherten
      /// </summary>
      public string VorName { get; private set; }

      /// <summary>
      /// DBNA / Vorsatz
      /// </summary>
      public string Vorsatz { get; private set; }

      /// <summary>
      /// DBNA / Zusatz
      /// </summary>
      public string Zusatz { get; private set; }

      /// <summary>
      /// DBNA / Titel
      /// </summary>
      public string Titel { get; private set; }

      /// <summary>
      /// DBNA / Kennzeichen Namensänderung
      /// </summary>
      public string Aenderung { get; private set; }
      #endregion

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetFamilienName(string name, int index)
      {
         FamilienName = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetVorName(string name, int index)
      {
         VorName = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetVorsatz(string name, int index)
      {
         Vorsatz = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetZusatz(string name, int index)
      {
         Zusatz = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetTitel(string name, int index)
      {
         Titel = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetAenderung(string name, int index)
      {
         Aenderung = CFeldHelper.GetFieldValueToString(name, index);
      } 
   }
}
