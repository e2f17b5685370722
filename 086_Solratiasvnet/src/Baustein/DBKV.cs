using Solratia.svnet.Feld;
using System;
using System.Linq;
using System.Text;

namespace Solratia.svnet.Baustein
{
   /// <summary>
   /// Die Klasse Arbeitgeberdaten Vergütung verarbeitet den Baustein DBKV.
   /// Es handelt sich um einen Textbaustein im PBDE-Format (PersonalBuchDatenErweitert).
   /// Er hat eine Gesamtlänge von 150 Byte und besteht aus den unterschiedlich
   /// langen Feldern. Dieser Baustein ist i.d.R. Logisch-verpflichtend.
   /// </summary>
   public class DBKV : BausteinGemeinsam
   {
      /// <summary>
      /// Initialisiert eine Instanz der <see cref="DBKV"/>-Klasse. 
      /// </summary>
      public DBKV()
      {
         // Only the block type is set here. Every field property stays null until a caller assigns
         // it or the parsing constructor fills it.
         this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBKV;
      }

      /// <summary>
      /// Initialisiert eine Instanz der <see cref="DBKV"/>-Klasse. 
      /// </summary>
      /// <param name="zeile">
      /// Beispiel: 
      /// 230820154220000022110003102021501520150892804000600000000000000000110DE000007750000T
      /// 2100708010D                                                                             
      /// </param>
      /// <param name="offset">
      /// Es gibt Fälle, da beginnt der Datensatz nicht bei 0 sondern bei offset.
      /// In der Regel ist offset 0. Der Offset verschiebt den Anfang um x Zeichen.
      /// </param>
      public DBKV(string zeile, int offset)
      {
         // Member ggf. vorbelegen
         this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBKV;

         // A null or empty buffer is rejected before any field table is built, so CFeld is never
         // created over a missing string.
         if (string.IsNullOrEmpty(zeile))
         {
            throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
         }

         // OffSet and Zeile must be assigned before SetFelder runs, because SetFelder builds its
         // CFeld from these two members.
         this.OffSet = offset;
         this.MaxAnzahl = 1;
         this.Anzahl = 1;
         this.Zeile = zeile;

         //Alle CFeld-Felder anlegen.
         CFeld cFeld = SetFelder();

         // Länge des DBKV
         this.Laenge = 150;
         // The check compares the whole buffer length with 150 and does not add the offset. A
         // buffer of exactly 150 characters passes even when offset is greater than 0.
         if (this.Zeile.Length < this.Laenge)
         {
            throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
         }

         // This guards the layout table, not the input. The last field in SetFelder must end at
         // position 150. If a field is added, removed or resized without updating Laenge,
         // construction fails here.
         if (this.Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
         {
            throw new ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
         }

         // Objekt zur übergabe als Referenz auf alle Felder dieses Bausteins
         this.CFeldHelper = cFeld;


         // Übergeben der gelesenen Parameter an die Properties
         foreach (Feld.CFeld.Feld value in cFeld.Felder)
         {
            // Each field's setter delegate reads its slice at index 0, because MaxAnzahl and
            // Anzahl are 1 and the block occurs only once. Setters run in layout order, so KE (the
            // identifier) is read first.
            value.Setter(value.Name, 0);
            // KE is the first field, so a wrong identifier stops parsing right after it. All later
            // properties then stay null.
            if (!this.KennungKorrekt)
            {
               // Abbruch wenn die Kennung falsch ist
               return;
            }
         }
      }


      /// <summary>
      /// Setzt die Felder des Bausteins
      /// </summary>
      /// <returns>CFeld</returns>
      private CFeld SetFelder()
      {
         // A new field table is built on every call over the current Zeile and OffSet. The
         // constructor and ToString therefore each get their own table.
         CFeld cFeld = new CFeld(Zeile, this.OffSet);

         // Positions are 1-based and inclusive, and the third argument is the length. For example,
         // 10..17 gives 17 - 10 + 1 = 8 characters. Each field must start one position after the
         // previous one ends.
         cFeld.Add(new CFeld.Feld(1, 4,  4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE",         new CFeld.Feld.SetValue(this.SetKennung),               Kennung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(5,  5,  1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST",    new CFeld.Feld.SetValue(this.SetStornierung),           Stornierung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(6,  7,  2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVGD",         new CFeld.Feld.SetValue(this.SetKvGrund),               KvGrund, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(8,  9,  2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SVTG",         new CFeld.Feld.SetValue(this.SetSvTage),                SvTage, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(10, 17, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG-KV",    new CFeld.Feld.SetValue(this.SetZeitrBeginnKv),         ZeitrBeginnKv, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(18, 25, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN-KV",    new CFeld.Feld.SetValue(this.SetZeitrEndeKv),           ZeitrEndeKv, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(26, 33, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDEG",        new CFeld.Feld.SetValue(this.SetLaufendesEntgelt),      LaufendesEntgelt, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(34, 41, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEG",         new CFeld.Feld.SetValue(this.SetEinmaligesEntgelt),     EinmaligesEntgelt, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(42, 49, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBGRU-KUG", new CFeld.Feld.SetValue(this.SetBeitrBemGrundlKurzarbGeld), BeitrBemGrundlKurzarbGeld, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         // Numeric fields and alphanumeric fields are declared with different data types. The
         // formatting done by GetFieldValue may depend on this type, so changing the type can
         // change the written output.
         cFeld.Add(new CFeld.Feld(50, 50, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZGLE-SV", new CFeld.Feld.SetValue(this.SetGleitzone),             Gleitzone, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         // RESERVE1 and RESERVE2 are single-character fillers. They keep JAHREG at position 53, so
         // removing them would shift every later field.
         cFeld.Add(new CFeld.Feld(51, 51, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", new CFeld.Feld.SetValue(this.SetReserve1),               Reserve1, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(52, 52, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", new CFeld.Feld.SetValue(this.SetReserve2),               Reserve2, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(53, 60, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "JAHREG",     new CFeld.Feld.SetValue(this.SetJahresEntgelt),         JahresEntgelt, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(61, 68, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BERV",       new CFeld.Feld.SetValue(this.SetBeitrpflEinnahmenRv),   BeitrpflEinnahmenRv, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(69, 72, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BGRP",       new CFeld.Feld.SetValue(this.SetBeitragsGruppe),        BeitragsGruppe, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(73, 73, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RECHTS",    new CFeld.Feld.SetValue(this.SetRechtskreis),           Rechtskreis, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(74, 81, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDENTKVPV", new CFeld.Feld.SetValue(this.SetLaufendesEntgeltKvPv),   LaufendesEntgeltKvPv, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(82, 89, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDENTRV", new CFeld.Feld.SetValue(this.SetLaufendesEntgeltRv),     LaufendesEntgeltRv, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(90, 97, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDENTAV", new CFeld.Feld.SetValue(this.SetLaufendesEntgeltAv),     LaufendesEntgeltAv, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         // The last reserve runs from 98 to 150, which is 150 - 98 + 1 = 53 characters. Its end
         // position must equal Laenge, or the constructor check throws.
         cFeld.Add(new CFeld.Feld(98, 150, 53, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", new CFeld.Feld.SetValue(this.SetReserve3),               Reserve3, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

         // The returned table is also stored as CFeldHelper by the constructor. The setter methods
         // below read through CFeldHelper, not through this local variable.
         return cFeld;
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetStornierung(string name, int index)
      {
         // All setters read through CFeldHelper, so they work only after the constructor has
         // assigned it. The value is copied as a string and is not parsed or validated.
         this.Stornierung = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetKvGrund(string name, int index)
      {
         this.KvGrund = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetSvTage(string name, int index)
      {
         this.SvTage = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetZeitrBeginnKv(string name, int index)
      {
         this.ZeitrBeginnKv = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetZeitrEndeKv(string name, int index)
      {
         this.ZeitrEndeKv = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetLaufendesEntgelt(string name, int index)
      {
         this.LaufendesEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetEinmaligesEntgelt(string name, int index)
      {
         this.EinmaligesEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetBeitrBemGrundlKurzarbGeld(string name, int index)
      {
         this.BeitrBemGrundlKurzarbGeld = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetGleitzone(string name, int index)
      {
         this.Gleitzone = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetReserve1(string name, int index)
      {
         this.Reserve1 = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetReserve2(string name, int index)
      {
         this.Reserve2 = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetJahresEntgelt(string name, int index)
      {
         this.JahresEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetBeitrpflEinnahmenRv(string name, int index)
      {
         this.BeitrpflEinnahmenRv = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetBeitragsGruppe(string name, int index)
      {
         this.BeitragsGruppe = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetRechtskreis(string name, int index)
      {
         this.Rechtskreis = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetLaufendesEntgeltKvPv(string name, int index)
      {
         this.LaufendesEntgeltKvPv = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetLaufendesEntgeltRv(string name, int index)
      {
         this.LaufendesEntgeltRv = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetLaufendesEntgeltAv(string name, int index)
      {
         this.LaufendesEntgeltAv = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetReserve3(string name, int index)
      {
         this.Reserve3 = this.CFeldHelper.GetFieldValueToString(name, index);
      }


      /// <summary>
      /// Stornierung
      /// 1 = Stornierung des Entgelt-Datensatzes
      /// </summary>
      public string Stornierung { get; set; }


      /// <summary>
      /// KV-Lohnart
      /// z.B. 11 = Dynamisches Arbeitsentgelt nach § 23c SGB IV
      /// </summary>
      public string KvGrund { get; set; }

      /// <summary>
      /// Arbeitsentgelt mit Kalendertagen im Meldezeitraum
      /// z.B. = 30
      /// </summary>
      public string SvTage { get; set; }


      /// <summary>
      ///  Zeitraum des KV Beitrags (von)
      ///  z.B. 01.01.2016
      /// </summary>
      public string ZeitrBeginnKv { get; set; }


      /// <summary>
      /// Zeitraum des KV Beitrags (bis)
      /// z.B. 31.01.2016
      /// </summary>
      public string ZeitrEndeKv { get; set; }


      /// <summary>
      /// Laufendes Entgelt
      /// Entgelt aus laufender Beschäftigung innerhalb des Zeitraums (Auszahlung des Vertragsentgelts)
      /// </summary>
      public string LaufendesEntgelt { get; set; }



      /// <summary>
      /// Einmaliges Entgelt
      /// Einmalbezüge und Sonstiges innerhalb des Zeitraums
      /// </summary>
      public string EinmaligesEntgelt { get; set; }


      /// <summary>
      /// Beitragsbemessungsgrundlage Kurzarbeitergeld
      /// In diesem Feld sind für die Fälle des § 232a Absatz 2 SGB V die Arbeitsentgelte zu übermitteln,
      /// die der Arbeitgeber vor dem Bezug der Kurzarbeitergeldleistung der Beitragsberechnung zugrunde legen müsste.
      ///
      /// z.B. 00000000
      /// </summary>
      public string BeitrBemGrundlKurzarbGeld { get; set; }


      /// <summary>
      /// Kennzeichen der Gleitzone
      ///
      /// 0 = Nicht aus Gleitzone
      /// 1 = Aus Gleitzone
      /// </summary>
      public string Gleitzone { get; set; }


      /// <summary>
      /// Reserve
      ///
      /// Inhalt nicht vorbelegen 
      /// Achtung! Laut GKV ist dieses Feld unbedingt mitzusenden, weil der Satzaufbau andernfalls nicht korrekt ist.
      /// Anwender sollte dieses Feld daher nicht nutzen.
      /// </summary>
      public string Reserve1 { get; set; }


      /// <summary>
      /// Reserve
      ///
      /// Inhalt nicht vorbelegen
      /// Achtung! Laut GKV ist dieses Feld unbedingt mitzusenden, weil der Satzaufbau andernfalls nicht korrekt ist.
      /// Anwender sollte dieses Feld daher nicht nutzen.
      /// </summary>
      public string Reserve2 { get; set; }


      /// <summary>
      /// Jahr-Entgelt verbeitragt
      /// Das bei Erstanmeldung kassenübergreifend anzugebende verbeitragte Jahr-Entgelt im Meldejahr
      /// </summary>
      public string JahresEntgelt { get; set; }


      /// <summary>
      /// Beitragspflichtige Einnahmen für die Zuordnung des RV-Schlüssels
      ///
      /// Eine Uebernahme der Beitragspflichtigen Jahreseinnahme für die Zuordnung des RV-Schlüssels aus der o.g. Meldung
      /// </summary>
      public string BeitrpflEinnahmenRv { get; set; }


      /// <summary>
      /// Beitragsgruppen-Schlüssel
      ///
      /// zweistelliger Beitragsgruppenschlüssel für den Meldezeitraum
      ///
      /// 0101 = RV- und KV- und ALV- und PVV-Pflicht
      ///
      /// z.B. 0101
      /// </summary>
      public string BeitragsGruppe { get; set; }


      /// <summary>
      /// Rechtskreis
      ///
      /// 1 immer bei Angabe einer Beitragsgruppe zu belegen
      /// </summary>
      public string Rechtskreis { get; set; }


      /// <summary>
      /// kassenspezifisches Jahresentgelt bis zur Beitragsbemessungsgrenze KV/PV
      /// </summary>
      public string LaufendesEntgeltKvPv { get; set; }


      /// <summary>
      /// kassenspezifisches Jahresentgelt bis zur Beitragsbemessungsgrenze RV
      /// </summary>
      public string LaufendesEntgeltRv { get; set; }


      /// <summary>
      /// kassenspezifisches Jahresentgelt bis zur Beitragsbemessungsgrenze AV
      /// </summary>
      public string LaufendesEntgeltAv { get; set; }


      /// <summary>
      /// Reserve
      ///
      /// Inhalt nicht vorbelegen
      /// </summary>
      public string Reserve3 { get; set; }



      /// <summary>
      /// Ueberschreibt ToString 
      /// Alle Felder werden komplett geschrieben.
      /// </summary>
      /// <returns>
      /// Feldwerte des Bausteins 
      /// </returns>
      public override string ToString()
      {
         //Alle CFeld-Felder anlegen.
         this.Kennung = GetSteinTyp(this.SteinTyp);
         // The table is rebuilt so that property changes made after construction reach the output.
         // The table built in the constructor still holds the values captured at parse time.
         CFeld cFeld = SetFelder();
         StringBuilder sb = new StringBuilder(string.Empty);
         foreach (CFeld.Feld value in cFeld.Felder)
         {
            // Fields are appended in layout order and formatted by CFeld to their declared width.
            // The output length is therefore the sum of the field lengths, which is 150 here.
            sb.Append(cFeld.GetFieldValue(value.Name, value.FieldValue));
         }

         return sb.ToString();
      }

   }
}
