using Solratia.svnet.Feld;
using static Solratia.svnet.Baustein.BausteinGemeinsam;

namespace Solratia.svnet.Baustein
{
   /// <summary>
   /// Beschreibung des Versicherungsbausteins DBSA
   /// </summary>
   public class DBSA : BausteinGemeinsam
   {
      /// <summary>
      /// Initialisierung des Bausteines DBSA
      /// </summary>
      /// <param name="zeile">Der komplette Datenpuffer</param>
      /// <param name="offset">Der Offset</param>
      public DBSA(string zeile, int offset)
      {
         // The type is set first so the exception messages can name the module.
         SteinTyp = BauSteinTyp.DBSA;

         // A null or empty buffer is rejected before any layout is built.
         if (string.IsNullOrEmpty(zeile))
         {
            throw new System.ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" " +
                                                "darf nicht leer sein!");
         }

         // The fixed module length is 29 characters. It must equal the end of the activity key
         // field, which runs from 21 to 29.
         Laenge = 29;
         OffSet = offset;
         MaxAnzahl = 1;
         Anzahl = 1;

         Zeile = zeile;
         // Field positions are read relative to OffSet within the whole buffer.
         CFeld cField = new CFeld(Zeile, OffSet);
         // KE stays first so that a wrong identifier ends parsing before the optional fields are
         // read.
         cField.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
         // Positions 5 to 8 are four one-character contribution group fields, marked Kannangabe.
         // Each is stored as its raw character string.
         cField.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KV A", SetBeitrGrpKv, BauSteinTyp.Ohne));
         cField.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RV A", SetBeitrGrpRv, BauSteinTyp.Ohne));
         cField.Add(new CFeld.Feld(7, 7, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ALV A", SetBeitrGrpAv, BauSteinTyp.Ohne));
         cField.Add(new CFeld.Feld(8, 8, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "PV A", SetBeitrGrpPv, BauSteinTyp.Ohne));
         // The next three fields are marked MussangabeBedingungen. They span 9..11, 12 and 13..20,
         // which is 3 + 1 + 8 = 12 characters.
         cField.Add(new CFeld.Feld(9, 11, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Personengruppe A", SetPersonenGruppe, BauSteinTyp.Ohne));
         cField.Add(new CFeld.Feld(12, 12, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Knappschaftliche RV", SetKnappRv, BauSteinTyp.Ohne));
         cField.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Knappschaftliche RV Beginn", SetKnappBeginn, BauSteinTyp.Ohne));
         // This is the last field. It is nine numeric positions, 21..29, so its StelleBis of 29
         // satisfies the length definition check below.
         cField.Add(new CFeld.Feld(21, 29, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "Tätigkeits-SC", SetTaetigkeitsschluessel, BauSteinTyp.Ohne));

         // The buffer must hold at least Laenge characters; the offset is not included in this
         // check.
         if (Zeile.Length < Laenge)
         {
            throw new System.ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" " +
                                               $@"muss mindestens {Laenge} Zeichen enthalten!");
         }

         // This throws when the field table and Laenge disagree, before any value is set.
         if (Laenge != cField.Felder[cField.Felder.Count - 1].StelleBis)
         {
            throw new System.ArgumentException($@"Die Länge des ""{GetSteinTyp(SteinTyp)}"" ist falsch definiert");
         }

         // This is required before the loop, because every setter reads through CFeldHelper.
         CFeldHelper = cField;

         foreach (var field in cField.Felder)
         {
            // Every setter is called with index 0, since the module occurs once. When the
            // identifier is wrong, the constructor returns and later properties remain null.
            field.Setter.Invoke(field.Name, 0);
            if (!KennungKorrekt)
               return;
         }
      }

      #region Public Properties

      /// <summary>
      /// DBSA / Beitragsgruppe Krankenversicherung
      /// </summary>
      public string BeitrGrpKv { get; private set; }

      /// <summary>
      /// DBSA / Beitragsgruppe Rentenversicherung
      /// </summary>
      public string BeitrGrpRv { get; private set; }

      /// <summary>
      /// DBSA / Beitragsgruppe Arbeitslosenversicherung
      /// </summary>
      public string BeitrGrpAv { get; private set; }

      /// <summary>
      /// DBSA / Beitragsgruppe Pflegeversicherung
      /// </summary>
      public string BeitrGrpPv { get; private set; }

      /// <summary>
      /// DBSA / Personengruppe
      /// </summary>
      public string PersonenGruppe { get; private set; }

      /// <summary>
      /// DBSA / Knappschaftliche Rentenversicherung
      /// </summary>
      public string KnappRv { get; private set; }

      /// <summary>
      /// DBSA / Knappschaftliche Rentenversicherung Beginn
      /// </summary>
      public string KnappBeginn { get; private set; }

      /// <summary>
      /// DBSA / Tätigkeitsschlüssel
      /// </summary>
      public string Taetigkeitsschluessel { get; private set; }
      #endregion Public Properties

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetBeitrGrpKv(string name, int index)
      {
         BeitrGrpKv = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetBeitrGrpRv(string name, int index)
      {
         BeitrGrpRv = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetBeitrGrpAv(string name, int index)
      {
         BeitrGrpAv = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetBeitrGrpPv(string name, int index)
      {
         BeitrGrpPv = CFeldHelper.GetFieldValueToString(name, index);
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
      private void SetKnappRv(string name, int index)
      {
         KnappRv = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetKnappBeginn(string name, int index)
      {
         KnappBeginn = CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// Hier werden die Inhalte der Felder geprüft (Gesetzt)
      /// </summary>
      private void SetTaetigkeitsschluessel(string name, int index)
      {
         Taetigkeitsschluessel = CFeldHelper.GetFieldValueToString(name, index);
      } 
   }
}
