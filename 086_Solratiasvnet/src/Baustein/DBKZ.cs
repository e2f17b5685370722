using Solratia.svnet.Feld;
using System;
using System.Linq;
using System.Text;

namespace Solratia.svnet.Baustein
{
   /// <summary>
   /// Die Klasse Arbeitgeberdaten Zahlstelle verarbeitet den Baustein DBKZ.
   /// Es handelt sich um einen Textbaustein im PBDE-Format (PersonalBuchDatenErweitert).
   /// Er hat eine Gesamtlänge von 60 Byte und besteht aus den unterschiedlich
   /// langen Feldern. Dieser Baustein ist i.d.R. Logisch-verpflichtend.
   /// </summary>
   public class DBKZ : BausteinGemeinsam
   {
      /// <summary>
      /// Initialisiert eine Instanz der <see cref="DBKZ"/>-Klasse. 
      /// </summary>
      public DBKZ() 
      {
         // Only the block type is set here. The record length is not set, because it depends on a
         // record version that this constructor does not receive.
         this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBKZ;
      }

      /// <summary>
      /// Initialisiert eine Instanz der <see cref="DBKZ"/>-Klasse. 
      /// </summary>
      /// <param name="zeile">
      /// Beispiel: 
      /// _230820154220000013301035981514520149200000000012DBKKN0200100000'
      /// 1DBKZ2V401MzQ1ODEyNTg5QlJVOVdWRUNJTyIhkZSPvGGTVDI1MTIzNjYwMjUxMQ0KMzQ1ODEyNTg5QlNGNVdWRUNJTw5DRU5ERSINDQo=           </br>                       
      /// </param> 
      /// <param name="offset">
      /// Es gibt Fälle, da beginnt der Datensatz nicht bei 0 sondern bei offset.
      /// In der Regel ist offset 0. Der Offset verschiebt den Anfang um x Zeichen.
      /// </param>
      /// <param name="dsvzVersion">Version des Datensatzes</param>
      public DBKZ(string zeile, int offset, string dsvzVersion)
      {
         // Member ggf. vorbelegen
         this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBKZ;

         // A null or empty buffer is rejected before the version-dependent length is chosen.
         if(string.IsNullOrEmpty(zeile))
         {
            throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
         }

         // Only version "04" gets the longer block of 68 characters. A null version, or any other
         // value, uses the 60-character layout.
         if (dsvzVersion != null && dsvzVersion == "04")
         {
            this.Laenge = 68;
         }
         else
         {
            this.Laenge = 60;
         }

         // OffSet and Zeile must be set before SetFelder, because SetFelder builds the CFeld from
         // them.
         this.OffSet = offset;
         this.MaxAnzahl = 1;
         this.Anzahl = 1;
         this.Zeile = zeile;

         //Alle CFeld-Felder anlegen.
         CFeld cFeld = this.SetFelder(dsvzVersion);


         // The buffer is checked against the full length for its version, before any field is
         // read. The offset is not added to the required length.
         if (this.Zeile.Length < this.Laenge)
         {
            throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
         }

         // This ties the version switch above to the field table. With "04", the last field FB
         // ends at 68; otherwise BBNRKKN ends at 60. If either side changes without the other,
         // this check throws.
         if (this.Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
         {
            throw new ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
         }

         // Objekt zur übergabe als Referenz auf alle Felder dieses Bausteins
         this.CFeldHelper = cFeld;


         // Übergeben der gelesenen Parameter an die Properties
         foreach (Feld.CFeld.Feld value in cFeld.Felder)
         {
            // Setters run in layout order at index 0. Because of this order, SetBbnrKkNeu may
            // lower Laenge while the later fields are still being read.
            value.Setter(value.Name, 0);
            // KE is the first field, so a wrong identifier stops parsing immediately. The other
            // properties then remain null.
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
      private CFeld SetFelder(string dsvzVersion)
      {
         // A fresh table is built from the current Zeile and OffSet, so the same version must be
         // passed here as in the constructor.
         CFeld cFeld = new CFeld(Zeile, this.OffSet);

         // Positions are 1-based and inclusive. For example, ABFBG covers 8..15, which is 15 - 8 +
         // 1 = 8 characters.
         cFeld.Add(new CFeld.Feld( 1,  4,  4, CFeld.Feld.DatenTyp.AlphaNumerisch,        CFeld.Feld.ArtTyp.Mussangabe, "KE",           new CFeld.Feld.SetValue(this.SetKennung),                 Kennung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld( 5,  5,  1, CFeld.Feld.DatenTyp.AlphaNumerisch,        CFeld.Feld.ArtTyp.Mussangabe, "KENNZST",      new CFeld.Feld.SetValue(this.SetStornierung),             Stornierung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld( 6,  6,  1, CFeld.Feld.DatenTyp.Numerisch,             CFeld.Feld.ArtTyp.Mussangabe, "GD",           new CFeld.Feld.SetValue(this.SetAbgabegrund),             Abgabegrund, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld( 7,  7,  1, CFeld.Feld.DatenTyp.Numerisch,             CFeld.Feld.ArtTyp.Mussangabe, "KENNZABF",     new CFeld.Feld.SetValue(this.SetBeitragsabführungspflicht), Beitragsabführungspflicht, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld( 8, 15,  8, CFeld.Feld.DatenTyp.Numerisch,             CFeld.Feld.ArtTyp.Mussangabe, "ABFBG",        new CFeld.Feld.SetValue(this.SetBeitragsabfuehrungBeginn), BeitragsabfuehrungBeginn, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(16, 23,  8, CFeld.Feld.DatenTyp.Numerisch,             CFeld.Feld.ArtTyp.Mussangabe, "ABFEN",        new CFeld.Feld.SetValue(this.SetBeitragsabfuehrungEnde),  BeitragsabfuehrungEnde, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(24, 31,  8, CFeld.Feld.DatenTyp.Numerisch,             CFeld.Feld.ArtTyp.Mussangabe, "ABFAEN",       new CFeld.Feld.SetValue(this.SetAenderungsZeitpunkt),     AenderungsZeitpunkt, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

         // Versions "02", "03" and "04" put a reserve at positions 32..35. Any other version,
         // including null, reads the contribution rate there instead. Only one of Reserve2 and
         // Beitragssatz is filled for a given record.
         if (dsvzVersion != null && ((dsvzVersion == "04" || (dsvzVersion == "03" || dsvzVersion == "02"))))
         {
            // Reserve2 (=Leer)
            cFeld.Add(new CFeld.Feld(32, 35,  4, CFeld.Feld.DatenTyp.AlphaNumerisch,        CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2",     new CFeld.Feld.SetValue(this.SetReserve2),                Reserve2, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         } 
         else
         {
            // Beitragssatz
            cFeld.Add(new CFeld.Feld(32, 35,  4, CFeld.Feld.DatenTyp.AlphaNumerisch,        CFeld.Feld.ArtTyp.Mussangabe, "BYSATZ",       new CFeld.Feld.SetValue(this.SetBeitragssatz),            Beitragssatz, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         }

         // From position 36 onward, the fields are the same in every version.
         cFeld.Add(new CFeld.Feld(36, 36,  1, CFeld.Feld.DatenTyp.Numerisch,             CFeld.Feld.ArtTyp.Mussangabe, "KENNZMFB",     new CFeld.Feld.SetValue(this.SetMehrfachbezug),           Mehrfachbezug, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

         cFeld.Add(new CFeld.Feld(37, 43,  7, CFeld.Feld.DatenTyp.AlphaNumerisch,        CFeld.Feld.ArtTyp.Mussangabe, "VBMAX",        new CFeld.Feld.SetValue(this.SetMaxBeitragsVersBezug),    MaxBeitragsVersBezug, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

         cFeld.Add(new CFeld.Feld(44, 44,  1, CFeld.Feld.DatenTyp.AlphaNumerisch,        CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1",     new CFeld.Feld.SetValue(this.SetReserve1),                Reserve1, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         cFeld.Add(new CFeld.Feld(45, 45,  1, CFeld.Feld.DatenTyp.AlphaNumerisch,        CFeld.Feld.ArtTyp.Mussangabe, "KENNZAEN",     new CFeld.Feld.SetValue(this.SetVeraenderungsmeldung),    Veraenderungsmeldung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         // BBNRKKN is the only conditional field. Its setter may shorten Laenge when the slice
         // holds no value.
         cFeld.Add(new CFeld.Feld(46, 60, 15, CFeld.Feld.DatenTyp.AlphaNumerisch,        CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRKKN",     new CFeld.Feld.SetValue(this.SetBbnrKkNeu),               BbnrKkNeu, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

         // The two allowance fields, KENNZFB and FB, are appended only for version "04". They make
         // the table end at 68, which matches the length chosen in the constructor.
         if (dsvzVersion != null && dsvzVersion == "04")
         {
            // The allowance fields are read after BBNRKKN. When SetBbnrKkNeu runs, the last field
            // in CFeldHelper is therefore already FB, not BBNRKKN.
            cFeld.Add(new CFeld.Feld(61, 61, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZFB", new CFeld.Feld.SetValue(this.SetKennzFreibetrag), KennzFreibetrag, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(62, 68, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FB", new CFeld.Feld.SetValue(this.SetHoeheFreibetrag), HoeheFreibetrag, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
         }
         // For versions other than "04", BBNRKKN is the last entry in the table.
         return cFeld;
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetStornierung(string name, int index)
      {
         // All setters use CFeldHelper, which the constructor assigns only after the length checks
         // pass.
         this.Stornierung = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetAbgabegrund(string name, int index)
      {
         this.Abgabegrund = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetBeitragsabführungspflicht(string name, int index)
      {
         this.Beitragsabführungspflicht = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetBeitragsabfuehrungBeginn(string name, int index)
      {
         this.BeitragsabfuehrungBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetBeitragsabfuehrungEnde(string name, int index)
      {
         this.BeitragsabfuehrungEnde = this.CFeldHelper.GetFieldValueToString(name, index);
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetAenderungsZeitpunkt(string name, int index)
      {
         this.AenderungsZeitpunkt = this.CFeldHelper.GetFieldValueToString(name, index);
      }


      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetBeitragssatz(string name, int index)
      {
         // Beitragssatz is filled only when the version selected the BYSATZ field. For versions
         // "02" to "04", it stays null after parsing.
         this.Beitragssatz = this.CFeldHelper.GetFieldValueToString(name, index);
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
      private void SetMehrfachbezug(string name, int index)
      {
         this.Mehrfachbezug = this.CFeldHelper.GetFieldValueToString(name, index);
      }


      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetMaxBeitragsVersBezug(string name, int index)
      {
         this.MaxBeitragsVersBezug = this.CFeldHelper.GetFieldValueToString(name, index);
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
      private void SetVeraenderungsmeldung(string name, int index)
      {
         this.Veraenderungsmeldung = this.CFeldHelper.GetFieldValueToString(name, index);
      }


      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetBbnrKkNeu(string name, int index)
      {
         // Any failure while reading this field is caught, so construction continues. The failure
         // only reduces Laenge, and the fields after this one are still read.
         try
         {
            this.BbnrKkNeu = this.CFeldHelper.GetFieldValueToString(name, index);
            // At least 4 characters are required before Substring(0, 4) is called. A shorter,
            // non-empty value is kept as it is and does not change Laenge.
            if (!string.IsNullOrEmpty(this.BbnrKkNeu) && this.BbnrKkNeu.Length >= 4)
            {
               // ##### Sonderfall DBAN #####
               // Das Feld BbnrKkNeu ist nur bei den Aenderung-Saetzen (AEGLM und AEAUF) gefuellt.
               // Ab der DBKZ-Version 7.3 muss das Feld BbnrKkNeu bei einer KK-Aenderung gefuellt werden,
               // ohne das eine Grundverschluesselung zum Einsatz kommt.
               //
               // Anhand der technischen Message AEDST-#-FALSCH kann in den Folgenachrichten AEGLM oder AEAUF ermittelt werden, ob eine 
               // Grundverschlüsselung zum Einsatz kommt.
               
               // ##### Sonderfall DBPS #####
               // Das Feld BBNR-KK-NEU ist nur bei den Aenderung-Saetzen (AEGLM und AEAUF) gefuellt. 
               // Mit der DBKZ.7.3 werden diese Saetze durch die Standard-Saetze Abmeldung (AUSGA) und Anmeldung (ANGLM) 
               // ersetzt. Es wird nun immer die Abmeldung fuer die alte Krankenkassen und die Anmeldung fuer die der Neuen 
               // Krankenkasse gesendet. Beim Baustein DBKZ/KK-Zuordnung SV wird das Feld BBNR-KK-NEU nur noch mit der neuen BBNR 
               // gefuellt.
               if (String.Compare(this.BbnrKkNeu.Substring(0, 4), "DBAN", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                  String.Compare(this.BbnrKkNeu.Substring(0, 4), "DBPS", StringComparison.InvariantCultureIgnoreCase) == 0)
               {
                  // Laenge is reduced by the length of this field: 60 - 15 = 45, with "04"
                  // 68 - 15 = 53.
                  this.Laenge -= this.CFeldHelper.Felder.First(f => f.Name == name).Laenge;
                  // A value that starts with DBAN or DBPS is treated as the tag of a following
                  // block, not as a field value. The tag comparison ignores case.
                  this.BbnrKkNeu = string.Empty;
               }
            }
            else
            {
               // An empty value shortens Laenge in the same way as a block tag would.
               if (string.IsNullOrEmpty(this.BbnrKkNeu))
               {
                  // Only null or empty values reach this branch. A non-empty value shorter than 4
                  // characters leaves the length unchanged.
                  this.Laenge -= this.CFeldHelper.Felder.First(f => f.Name == name).Laenge;
               }
            }
         }
         catch
         {
            // If reading fails, BbnrKkNeu keeps whatever value it had before this call, which is
            // null in a new instance. Laenge is still reduced.
            this.Laenge -= this.CFeldHelper.Felder.First(f => f.Name == name).Laenge;
         }
      }

      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetKennzFreibetrag(string name, int index)
      {
         // This field is read only for version "04". For any other version, KennzFreibetrag stays
         // null.
         this.KennzFreibetrag = this.CFeldHelper.GetFieldValueToString(name, index);
      }


      /// <summary>
      /// SetterFunktion für die Property
      /// </summary>
      /// <param name="name">Name des Datenelementes</param>
      /// <param name="index">Positionsindex des Datenelementes innerhalb des Datensatzes</param>
      private void SetHoeheFreibetrag(string name, int index)
      {
         // HoeheFreibetrag is likewise filled only for version "04".
         this.HoeheFreibetrag = this.CFeldHelper.GetFieldValueToString(name, index);
      }


      /// <summary>
      /// Stornierung
      /// 1 = Stornierung des Entgelt-Datensatzes
      /// </summary>
      public string Stornierung { get; set; }


      /// <summary>
      /// Abgabegrund
      /// Auflistung der möglichen Änderungen für den DBKZ:
      /// 
      /// 011=Anmeldung als versicherungspflichtig Beschäftigter in der Kv, Pv
      /// 012=Anmeldung als versicherungspfl. Beschäftigter (Neuer AG)
      /// 013=Anmeldung als versicherungspflichtig Beschäftigter
      /// 019=Anmeldung Rehabilitanden
      /// 030=Neuer Arbeitgeber - Abmeldung
      /// 051 (Isokennzeichenänderung)
      /// 070 (Mehrfachbeschäftigung BU-Umlage - ASV)
      /// 121 (Ungek. Einzugsermächtigung)
      /// 131 (Auflösung Firmengruppe)
      /// 211 (Änderung zur Krankenkasse - Neues Zahlstellenwahlrecht (Bestätigung))
      /// 212 (Zusendung einer neuen BBNR)
      /// 213=arbeitgeberbezogener Kassenwechsel
      /// 312=Änderung der Mitgliedschaft - Beschäftigungsende
      /// 313=Änderung der Mitgl. - Versorgungsbez.-Ende
      /// 423=Änderung der Krankenkasse (Arbeitnehmer)
      /// 424=Versorgungsbezug Änderung der Mitgliedschaft
      /// 510=Namensänderung – nur Versichertennachweisheft
      /// 511=Namensänderung und sonstige Angaben zur Person
      /// 513=vorübergehende Unterbrechung des Beschäftigungsverh.
      /// 519=Änderung Versorgungsbezug
      /// 530=unbezahlter Urlaub
      /// </summary>
      public string Abgabegrund { get; set; }


      /// <summary>
      /// Kennzeichen der Beitragsabführungspflicht
      /// 1= ABF erfolgt
      /// 2= ABF endet (Bei Abgabegrund = 30)
      /// 3= AU-Bescheinigung erforderlich
      /// 4= AU-Bescheinigung in Papierform
      /// 5= Entbindung von HV beendet
      /// </summary>
      public string Beitragsabführungspflicht { get; set; }


      /// <summary>
      /// ABF Anfang
      ///
      /// Der ABF-Beginn ist nur bei Abgabegründen, die eine Neuanmeldung oder Kassenwechsel darstellen (Abgabegrund 01*
      /// oder 213) anzugeben. Sollte das Feld in anderen Fällen gefüllt sein, wird die gesamte Meldung abgewiesen. Der
      /// erste Tag ist kassenseitig von der Krankenkasse auf den 1. des Monats zu ändern, an dem die ABF-Pflicht besteht.
      /// JJJJMMDD
      /// </summary>
      public string BeitragsabfuehrungBeginn { get; set; }


      /// <summary>
      /// ABF Ende
      ///
      /// Das Ende ist nur bei Beschäftigungsende und bei Beendigung der Versorgungsbezüge (keine Abmeldesätze) als
      /// Datum sowie im Falle der vorübergehenden Unterbrechung o.ä. mit 0 angegeben. Sollte das Feld in anderen Fällen
      /// gefüllt sein, wird die gesamte Meldung abgewiesen.
      /// 
      /// Waren am Tag aller Sachverhaltsänderungen Sozialversicherungstage (SVTG) vorhanden (Feld 8 bis 9 im DBKV),
      /// ist dieses Feld mit dem letzten Tag zu füllen, an dem Sozialversicherungstage vorhanden waren.
      ///
      /// Format: JJJJMMTT
      /// </summary>
      public string BeitragsabfuehrungEnde { get; set; }


      /// <summary>
      /// Änderungszeitpunkt
      ///
      /// Der Tag, ab dem die Änderung wirksam ist (JJJJMMTT) Es muss sich um einen Sozialversicherungstag im Sinne des § 23
      /// SGB IV handeln.
      /// </summary>
      public string AenderungsZeitpunkt { get; set; }


      /// <summary>
      /// Beitragssatz des AG
      ///
      /// Individuell vereinbarter Beitragssatz als Berechnungssatz des AG
      /// 
      /// Format: 4stellig in der Form 1234FH
      /// </summary>
      public string Beitragssatz { get; set; }


      /// <summary>
      /// Reserve
      ///
      /// Inhalt nicht vorbelegen
      /// </summary>
      public string Reserve2 { get; set; }


      /// <summary>
      /// Kennzeichen Mehrfachbezug
      ///
      /// 1 = Mehrfachbezug
      /// </summary>
      public string Mehrfachbezug { get; set; }


      /// <summary>
      /// Maximaler Beitrags- und Versorgungsbezug
      ///
      /// Der mit dem RV-Träger vereinbarte maximale Beitrags- und Versorgungsbezug bei Bezug aus mehreren Beschäftigungen
      /// in der Form Gleitkommawert mit 4 Nachkommastellen (z.B. 0.5000).
      ///
      /// Wird nur bei Früh-, Spätheimkehrer und Statusgruppe3 übermittelt
      /// </summary>
      public string MaxBeitragsVersBezug { get; set; }


      /// <summary>
      /// Reserve
      ///
      /// Inhalt nicht vorbelegen
      /// </summary>
      public string Reserve1 { get; set; }


      /// <summary>
      /// Kennzeichen der Veränderungsmeldung.
      ///
      /// 1 = Die Veränderungsmeldung ist anzuwenden.
      ///
      /// 2 = Die Veränderungsmeldung kann aufgrund eingeschränkter Datenlieferungen nicht angewendet werden.
      /// </summary>
      public string Veraenderungsmeldung { get; set; }


      /// <summary>
      /// Bei Änderung und Lückenschluss aktuell zuständige BBNR-KK
      ///
      /// Die Verwendung des Features ist eine Bedingung bei folgenden Änderungssätzen:  
      ///    AEONA, AEWIE, AEGLG, AEGLM, AEAUG, AEAUF 
      ///
      /// Weitere Informationen finden Sie in DBKZ Tabelle_1__Änderungssätze_DbKz_.xls
      /// In diesem Feld sind die in DBKV/BGRP vorangegangenen SM verschlüsselten Daten mit den alten AEOMA-SM anzugeben.
      /// </summary>
      public string BbnrKkNeu { get; set; }


      /// <summary>
      /// Kennzeichen über die Existenz einer Freibetragsangabe (nur "StartUp der SV - stufenweiser Wiedereinstieg")
      ///
      /// 1 = Angabe vorhanden
      /// </summary>
      public string KennzFreibetrag { get; set; }


      /// <summary>
      /// Freibetrag (nur "StartUp der SV - stufenweiser Wiedereinstieg")
      ///
      /// Monatlicher Freibetrag der Beschäftigung, siehe DBKV/BGRP/Feldnummer 1203
      ///
      /// Format: 8.2
      /// </summary>
      public string HoeheFreibetrag { get; set; }



      /// <summary>
      /// Erzeugt die Zeichenkette des Bausteins für die angegebene Version.
      /// Alle Felder werden komplett geschrieben.
      /// </summary>
      /// <param name="versionsNr">Version des Datensatzes</param>
      /// <returns>
      /// Feldwerte des Bausteins 
      /// </returns>
      public string ToString(string versionsNr)
      {
         //Alle CFeld-Felder anlegen.
         this.Kennung = GetSteinTyp(this.SteinTyp);
         // The version passed here selects the layout and must match the one used for parsing. A
         // null value writes the 60-character layout with BYSATZ and no allowance fields.
         CFeld cFeld = SetFelder(versionsNr);
         StringBuilder sb = new StringBuilder(string.Empty);
         foreach (CFeld.Feld value in cFeld.Felder)
         {
            // Each field is written to its declared width in layout order. The result is 60 or 68
            // characters long, regardless of any reduction SetBbnrKkNeu made to Laenge.
            sb.Append(cFeld.GetFieldValue(value.Name, value.FieldValue));
         }

         // Kennung was set from SteinTyp above, so the output always starts with this block's own
         // identifier, even for an instance built without a buffer.
         return sb.ToString();
      }

   }
}
