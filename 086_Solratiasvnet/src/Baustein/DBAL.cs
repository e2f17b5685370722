using System;
using System.Linq;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Klasse DBAL
    /// </summary>
    public class DBAL : BausteinGemeinsam
    {
        /// <summary>
        /// gibt den Datum-AB-AU/AB an, Numerische Daten
        /// </summary>
        public string DatumAbAu
        {
            // This is an 8-character numeric field at positions 5-12 in every layout, and it is a
            // Mussangabe in all of them.
            get; set;
        }
        /// <summary>
        /// Kennzeichen - Einsatz_flag -, AE - Erstattung des Arbeitgeberaufwandes , Numerische Daten
        /// </summary>
        public string AeErstattung
        {
            // This is a one-character flag at position 13 in the "07" to "11" layouts. The default
            // layout has no such field.
            get; set;
        }

        /// <summary>
        /// gibt den Letztt-AU an, Numerische Daten
        /// </summary>
        public string LetztTagAu
        {
            // This field exists only in the default layout, at 13-20.
            get; set;
        }
        /// <summary>
        /// gibt den Datum-EGZ-BIS/EGZBIS an, Numerische Daten
        /// </summary>
        public string WeiterGezArbEntgeltBis
        {
            get; set;
        }

        /// <summary>
        /// gibt das Kennung-AE-VERGLEICHNETTO/VERGL-NETTO an, Numerische Daten
        /// </summary>
        public string KennzVergleichNetto
        {
            // This field is absent from the "09"–"11" layout.
            get; set;
        }
        /// <summary>
        /// gibt den DATUM-AE-BIS/AEBIS an, Numerische Daten
        /// </summary>
        public string ArbEntgeltBis
        {
            // This field is absent from the "09"–"11" layout.
            get; set;
        }

        /// <summary>
        /// gibt den DATUM-BV-AM/BEENDAVAM an, Numerische Daten
        /// </summary>
        public string ArbeitsverhEndeAm
        {
            get; set;
        }
        /// <summary>
        /// gibt den DETUM-BV-ZUM/BEENDAVZUM an, Numerische Daten
        /// </summary>
        public string ArbeitsverhEndeZum
        {
            get; set;
        }

        /// <summary>
        /// gibt den GRUNDBEEND/GRUNDBEEND an, Numerische Daten
        /// </summary>
        public string GrundBeend
        {
            get; set;
        }
        /// <summary>
        /// gibt das Kennzeichen Pfluzuschlag/Pfluzuschlag an, Numerische Daten
        /// </summary>
        public string PfZuschlag
        {
            get; set;
        }

        /// <summary>
        /// gibt das Kennzeichen Arbzeitmod/Arbzeitmod an, Numerische Daten
        /// </summary>
        public string ArbzeitMod
        {
            get; set;
        }
        /// <summary>
        /// gibt die Verminderung der Arbeitszeit-Kettung/Kennzeichen einer Arbeitszeitverkürzung an, Numerische Daten
        /// </summary>
        public string KennzKurzArbeitszeit
        {
            get; set;
        }

        /// <summary>
        /// gibt den Datum -KEG-BEGINN/Kurzarbeitszeitbeginn an, Numerische Daten
        /// </summary>
        public string KurzArbeitszeitBeginn
        {
            get; set;
        }

        /// <summary>
        /// gibt den Datum-KEG-ENDE/Kurzarbeitszeitende an, Numerische Daten
        /// </summary>
        public string KurzArbeitszeitEnde
        {
            get; set;
        }

        /// <summary>
        /// gibt das Kennzeichen Abm/Arbeitsbeschaffungsmassnahme an, Numerische Daten
        /// </summary>
        public string KennzAbm
        {
            // This field exists only in "07" and the default layout.
            get; set;
        }

        /// <summary>
        /// gibt den Datum-LEG-BEGINN/LAG-BEGINN-1 n1 an, Numerische Daten
        /// </summary>
        public string LagBeginn1
        {
            get; set;
        }
        /// <summary>
        /// gibt den Datum_LEG-ENDE/LAG-ENDE-1 an, Numerische Daten
        /// </summary>
        public string LagEnde1
        {
            get; set;
        }

        /// <summary>
        /// gibt den Datum-LEG-BEGINN/LAG-BEGINN-2 n2 an, Numerische Daten
        /// </summary>
        public string LagBeginn2
        {
            get; set;
        }
        /// <summary>
        /// gibt den Datum-LEG-ENDE/LAG-ENDE-2 an, Numerische Daten
        /// </summary>
        public string LagEnde2
        {
            get; set;
        }

        /// <summary>
        /// gibt die Merkmal zur Knappschaft an, Numerische Daten
        /// </summary>
        public string MerkmalKnappschaft
        {
            // This field exists only in the default layout, as its final character.
            get; set;
        }

        /// <summary>
        /// Konstruktor des Bausteines DBAL
        /// </summary>
        /// <param name="zeile">der Puffer</param>
        /// <param name="offset">Position im Puffer</param>
        /// <param name="dslwVersion">DSLW-Version</param>
        public DBAL(string zeile, int offset, string dslwVersion)
        {
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBAL;
            // A null or empty buffer is rejected before any layout is built. SteinTyp is set first
            // so that the message can name the block type.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) +
                                            "\" darf nicht leer sein!");
            }

            // OffSet, Anzahl and Zeile must be set before SetFelder, because the new CFeld is
            // created from Zeile and OffSet.
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // SetFelder also sets Laenge for the chosen version, so it has to run before the
            // length check below. Otherwise the check would compare against an unset or stale
            // length.
            var cFeldHelper = this.SetFelder(dslwVersion);

            // The buffer only has to be at least Laenge characters long, so trailing data is
            // allowed. For version "09" the minimum is 90 characters; for an unknown version it is
            // 108.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // Die von der DSLW-Definition erlaubte Länge des Bausteines
            if (Laenge != cFeldHelper.Felder.Last().StelleBis)
            {
                // This guards the table itself, not the input: the last field's StelleBis must
                // equal Laenge. For example, "07" ends with LAG-ENDE 2 at 93-100 and Laenge is
                // 100. If a field is added to a layout without adjusting Laenge, construction
                // fails here.
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) +
                                            "\" ist falsch definiert");
            }

            // CFeldHelper is assigned only after both checks pass. Every Set... method reads
            // through CFeldHelper, so this assignment must come before the loop.
            CFeldHelper = cFeldHelper;
            // Schleife zum Lesen der Felder
            foreach (var f in CFeldHelper.Felder)
            {
                // Index 0 is always used because this block occurs exactly once (MaxAnzahl and
                // Anzahl are 1). The fields are read in table order, and KE is always first.
                f.Setter(f.Name, 0);
                // wenn der SteinTyp im Puffer nicht stimmt, senden wir nicht die Felder
                if (!this.KennungKorrekt)
                {
                    // Once KennungKorrekt is false, reading stops. The properties of the fields
                    // not yet read keep their previous values, which are null for a new instance.
                    break;
                }
            }
        }

        /// <summary>
        /// Belegung der Felder
        /// </summary>
        /// <param name="dslwVersion">DSLW-Version</param>
        /// <returns>CFeld-Objekt</returns>
        private CFeld SetFelder(string dslwVersion)
        {
            // The getter arguments below are evaluated here, when the table is built. Each field
            // therefore captures the property's string value at this moment, while the setters are
            // method delegates. In the constructor these values are still the initial ones;
            // ToString calls this method again to capture the current values.
            CFeld cfeld = new CFeld(Zeile, OffSet);

            // DSLW-Version prüfen
            switch (dslwVersion)
            {
                // Versions "11", "10" and "09" share one 90-character layout. It has no
                // AE-VERGLEICHNETTO, AEBIS, ABM, LETZTAG or MM-KNAPPSCHAFT field, so
                // KennzVergleichNetto, ArbEntgeltBis, KennzAbm, LetztTagAu and MerkmalKnappschaft
                // are never read for these versions. In this layout DATUM-EGZBIS is a Mussangabe,
                // whereas the other layouts mark EGZBIS as MussangabeBedingungen.
                case "11":
                case "10":
                case "09":
                    Laenge = 90;
                    //FELD 01-04 Kennung
                    cfeld.Add(new CFeld.Feld(stelleVon: 1, stelleBis: 4, anzahlZeichen: 4, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "KE", setter: this.SetKennung, getter: this.Kennung, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 05-12 Datum AB/AU
                    cfeld.Add(new CFeld.Feld(stelleVon: 5, stelleBis: 12, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "DATUM-AB", setter: this.SetDatumAbAu, getter: this.DatumAbAu, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 13 Kennzeichen Einsatz
                    cfeld.Add(new CFeld.Feld(stelleVon: 13, stelleBis: 13, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "AE-ERSTTAG", setter: this.SetAeErstattung, getter: this.AeErstattung, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 14-21 Datum egz_bis
                    cfeld.Add(new CFeld.Feld(stelleVon: 14, stelleBis: 21, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "DATUM-EGZBIS", setter: this.SetWeiterGezArbEntgeltBis, getter: this.WeiterGezArbEntgeltBis, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 22-29 Datum Ende BV AM
                    cfeld.Add(new CFeld.Feld(stelleVon: 22, stelleBis: 29, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "ENDE-BV-AM", setter: this.SetArbeitsverhEndeAm, getter: this.ArbeitsverhEndeAm, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 30-37 Datum ENDE B5 ZUM
                    cfeld.Add(new CFeld.Feld(stelleVon: 30, stelleBis: 37, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "ENDE-BV-ZUM", setter: this.SetArbeitsverhEndeZum, getter: this.ArbeitsverhEndeZum, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 38-39 Grund Beendigung
                    cfeld.Add(new CFeld.Feld(stelleVon: 38, stelleBis: 39, anzahlZeichen: 2, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "GRUNDBEEND", setter: this.SetGrundBeend, getter: this.GrundBeend, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 40 Kennzeichen pflz
                    cfeld.Add(new CFeld.Feld(stelleVon: 40, stelleBis: 40, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "PFLZUSCHLAG", setter: this.SetPfZuschlag, getter: this.PfZuschlag, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 41 Kennzeichen Arbeitszeitmod
                    cfeld.Add(new CFeld.Feld(stelleVon: 41, stelleBis: 41, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "ARBZEITMOD", setter: this.SetArbzeitMod, getter: this.ArbzeitMod, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 42 Kennzeichen Kurzarbeitszeit
                    cfeld.Add(new CFeld.Feld(stelleVon: 42, stelleBis: 42, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "MM-KUG", setter: this.SetKennzKurzArbeitszeit, getter: this.KennzKurzArbeitszeit, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 43-50 Kurzarbeitszeitbeginn
                    cfeld.Add(new CFeld.Feld(stelleVon: 43, stelleBis: 50, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "KUG-BEGINN", setter: this.SetKurzArbeitszeitBeginn, getter: this.KurzArbeitszeitBeginn, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 51-58 Kurzarbeitszeitende
                    cfeld.Add(new CFeld.Feld(stelleVon: 51, stelleBis: 58, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "KUG-ENDE", setter: this.SetKurzArbeitszeitEnde, getter: this.KurzArbeitszeitEnde, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 59-66 Datum LAG-BEGINN 1
                    cfeld.Add(new CFeld.Feld(stelleVon: 59, stelleBis: 66, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-BEGINN 1", setter: this.SetLagBeginn1, getter: this.LagBeginn1, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 67-74 Datum LAG-ENDE 1
                    cfeld.Add(new CFeld.Feld(stelleVon: 67, stelleBis: 74, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-ENDE 1", setter: this.SetLagEnde1, getter: this.LagEnde1, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 75-82 Datum LAG-BEGINN 2
                    cfeld.Add(new CFeld.Feld(stelleVon: 75, stelleBis: 82, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-BEGINN 2", setter: this.SetLagBeginn2, getter: this.LagBeginn2, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 83-90 Datum LAG-ENDE 2
                    cfeld.Add(new CFeld.Feld(stelleVon: 83, stelleBis: 90, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-ENDE 2", setter: this.SetLagEnde2, getter: this.LagEnde2, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));

                    break;

                // Version "08" is 99 characters. Compared with "09"–"11", it inserts
                // AE-VERGLEICHNETTO at 22 and AEBIS at 23-30, which shifts every later field by 9
                // positions. It has no ABM, LETZTAG or MM-KNAPPSCHAFT field.
                case "08":
                    Laenge = 99;
                    //FELD 01-04 Kennung
                    cfeld.Add(new CFeld.Feld(stelleVon: 1, stelleBis: 4, anzahlZeichen: 4, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "KE", setter: this.SetKennung, getter: this.Kennung, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 05-12 Datum AB/AU
                    cfeld.Add(new CFeld.Feld(stelleVon: 5, stelleBis: 12, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "AB", setter: this.SetDatumAbAu, getter: this.DatumAbAu, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 13 Kennzeichen Einsatz
                    cfeld.Add(new CFeld.Feld(stelleVon: 13, stelleBis: 13, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "AE-ERSTTAG", setter: this.SetAeErstattung, getter: this.AeErstattung, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 14-21 Datum egz_bis
                    cfeld.Add(new CFeld.Feld(stelleVon: 14, stelleBis: 21, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "EGZBIS", setter: this.SetWeiterGezArbEntgeltBis, getter: this.WeiterGezArbEntgeltBis, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 22 Kennzeichen V. netto
                    cfeld.Add(new CFeld.Feld(stelleVon: 22, stelleBis: 22, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "AE-VERGLEICHNETTO", setter: this.SetKennzVergleichNetto, getter: this.KennzVergleichNetto, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 23-30 Datum Ae Bis
                    cfeld.Add(new CFeld.Feld(stelleVon: 23, stelleBis: 30, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "AEBIS", setter: this.SetArbEntgeltBis, getter: this.ArbEntgeltBis, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 31-38 Datum Ende BV AM
                    cfeld.Add(new CFeld.Feld(stelleVon: 31, stelleBis: 38, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "ENDE-BV-AM", setter: this.SetArbeitsverhEndeAm, getter: this.ArbeitsverhEndeAm, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 39-46 Datum ENDE B5 ZUM
                    cfeld.Add(new CFeld.Feld(stelleVon: 39, stelleBis: 46, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "ENDE-BV-ZUM", setter: this.SetArbeitsverhEndeZum, getter: this.ArbeitsverhEndeZum, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 47-48 Grund Beendigung
                    cfeld.Add(new CFeld.Feld(stelleVon: 47, stelleBis: 48, anzahlZeichen: 2, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "GRUNDBEEND", setter: this.SetGrundBeend, getter: this.GrundBeend, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 49 Kennzeichen pflz
                    cfeld.Add(new CFeld.Feld(stelleVon: 49, stelleBis: 49, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "PFLZUSCHLAG", setter: this.SetPfZuschlag, getter: this.PfZuschlag, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 50 Kennzeichen Arbeitszeitmod
                    cfeld.Add(new CFeld.Feld(stelleVon: 50, stelleBis: 50, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "ARBZEITMOD", setter: this.SetArbzeitMod, getter: this.ArbzeitMod, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 51 Kennzeichen Kurzarbeitszeit
                    cfeld.Add(new CFeld.Feld(stelleVon: 51, stelleBis: 51, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "MM-KUG", setter: this.SetKennzKurzArbeitszeit, getter: this.KennzKurzArbeitszeit, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 52-59 Kurzarbeitszeitbeginn
                    cfeld.Add(new CFeld.Feld(stelleVon: 52, stelleBis: 59, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "KUG-BEGINN", setter: this.SetKurzArbeitszeitBeginn, getter: this.KurzArbeitszeitBeginn, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 60-67 Kurzarbeitszeitende
                    cfeld.Add(new CFeld.Feld(stelleVon: 60, stelleBis: 67, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "KUG-ENDE", setter: this.SetKurzArbeitszeitEnde, getter: this.KurzArbeitszeitEnde, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 68-75 Datum LAG-BEGINN 1
                    cfeld.Add(new CFeld.Feld(stelleVon: 68, stelleBis: 75, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-BEGINN 1", setter: this.SetLagBeginn1, getter: this.LagBeginn1, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 76-83 Datum LAG-ENDE 1
                    cfeld.Add(new CFeld.Feld(stelleVon: 76, stelleBis: 83, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-ENDE 1", setter: this.SetLagEnde1, getter: this.LagEnde1, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 84-91 Datum LAG-BEGINN 2
                    cfeld.Add(new CFeld.Feld(stelleVon: 84, stelleBis: 91, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-BEGINN 2", setter: this.SetLagBeginn2, getter: this.LagBeginn2, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 92-99 Datum LAG-ENDE 2
                    cfeld.Add(new CFeld.Feld(stelleVon: 92, stelleBis: 99, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-ENDE 2", setter: this.SetLagEnde2, getter: this.LagEnde2, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));

                    break;

                // Version "07" matches "08" up to KUG-ENDE at 60-67, then inserts ABM at 68. This
                // shifts the LAG periods by one position and gives 100 characters.
                case "07":
                    Laenge = 100;
                    //FELD 01-04 Kennung
                    cfeld.Add(new CFeld.Feld(stelleVon: 1, stelleBis: 4, anzahlZeichen: 4, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "KE", setter: this.SetKennung, getter: this.Kennung, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 05-12 Datum AB/AU
                    cfeld.Add(new CFeld.Feld(stelleVon: 5, stelleBis: 12, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "AB", setter: this.SetDatumAbAu, getter: this.DatumAbAu, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 13 Kennzeichen Einsatz
                    cfeld.Add(new CFeld.Feld(stelleVon: 13, stelleBis: 13, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "AE-ERSTTAG", setter: this.SetAeErstattung, getter: this.AeErstattung, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 14-21 Datum egz_bis
                    cfeld.Add(new CFeld.Feld(stelleVon: 14, stelleBis: 21, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "EGZBIS", setter: this.SetWeiterGezArbEntgeltBis, getter: this.WeiterGezArbEntgeltBis, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 22 Kennzeichen V. netto
                    cfeld.Add(new CFeld.Feld(stelleVon: 22, stelleBis: 22, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "AE-VERGLEICHNETTO", setter: this.SetKennzVergleichNetto, getter: this.KennzVergleichNetto, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 23-30 Datum Ae Bis
                    cfeld.Add(new CFeld.Feld(stelleVon: 23, stelleBis: 30, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "AEBIS", setter: this.SetArbEntgeltBis, getter: this.ArbEntgeltBis, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 31-38 Datum Ende BV AM
                    cfeld.Add(new CFeld.Feld(stelleVon: 31, stelleBis: 38, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "BEENDAVAM", setter: this.SetArbeitsverhEndeAm, getter: this.ArbeitsverhEndeAm, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 39-46 Datum ENDE B5 ZUM
                    cfeld.Add(new CFeld.Feld(stelleVon: 39, stelleBis: 46, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "BEENDAVZUM", setter: this.SetArbeitsverhEndeZum, getter: this.ArbeitsverhEndeZum, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 47-48 Grund Beendigung
                    cfeld.Add(new CFeld.Feld(stelleVon: 47, stelleBis: 48, anzahlZeichen: 2, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "GRUNDBEEND", setter: this.SetGrundBeend, getter: this.GrundBeend, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 49 Kennzeichen pflz
                    cfeld.Add(new CFeld.Feld(stelleVon: 49, stelleBis: 49, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "PFLZUSCHLAG", setter: this.SetPfZuschlag, getter: this.PfZuschlag, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 50 Kennzeichen Arbeitszeitmod
                    cfeld.Add(new CFeld.Feld(stelleVon: 50, stelleBis: 50, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "ARBZEITMOD", setter: this.SetArbzeitMod, getter: this.ArbzeitMod, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 51 Kennzeichen Kurzarbeitszeit
                    cfeld.Add(new CFeld.Feld(stelleVon: 51, stelleBis: 51, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "MM-KUG", setter: this.SetKennzKurzArbeitszeit, getter: this.KennzKurzArbeitszeit, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 52-59 Kurzarbeitszeitbeginn
                    cfeld.Add(new CFeld.Feld(stelleVon: 52, stelleBis: 59, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "KUG-BEGINN", setter: this.SetKurzArbeitszeitBeginn, getter: this.KurzArbeitszeitBeginn, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 60-67 Kurzarbeitszeitende
                    cfeld.Add(new CFeld.Feld(stelleVon: 60, stelleBis: 67, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "KUG-ENDE", setter: this.SetKurzArbeitszeitEnde, getter: this.KurzArbeitszeitEnde, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 68  Kennzeichen abm
                    cfeld.Add(new CFeld.Feld(stelleVon: 68, stelleBis: 68, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "ABM", setter: this.SetKennzAbm, getter: this.KennzAbm, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 69-76 Datum LAG-BEGINN 1
                    cfeld.Add(new CFeld.Feld(stelleVon: 69, stelleBis: 76, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-BEGINN 1", setter: this.SetLagBeginn1, getter: this.LagBeginn1, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 77-84 Datum LAG-ENDE 1
                    cfeld.Add(new CFeld.Feld(stelleVon: 77, stelleBis: 84, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-ENDE 1", setter: this.SetLagEnde1, getter: this.LagEnde1, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 85-92 Datum LAG-BEGINN 2
                    cfeld.Add(new CFeld.Feld(stelleVon: 85, stelleBis: 92, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-BEGINN 2", setter: this.SetLagBeginn2, getter: this.LagBeginn2, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 93-100 Datum LAG-ENDE 2
                    cfeld.Add(new CFeld.Feld(stelleVon: 93, stelleBis: 100, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-ENDE 2", setter: this.SetLagEnde2, getter: this.LagEnde2, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));

                    break;

                // Any other value lands here, including null, an empty string or a version not
                // listed above, and gets the 108-character layout. Here LETZTAG occupies 13-20
                // instead of the single AE-ERSTTAG flag, so AeErstattung is never read.
                // MM-KNAPPSCHAFT closes the block at 108. A new version with a different layout
                // needs its own case above, because otherwise it silently uses this one.
                default:
                    Laenge = 108;
                    //FELD 01-04 Kennung
                    cfeld.Add(new CFeld.Feld(stelleVon: 1, stelleBis: 4, anzahlZeichen: 4, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "KE", setter: this.SetKennung, getter: this.Kennung, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 05-12 Datum AB/AU
                    cfeld.Add(new CFeld.Feld(stelleVon: 5, stelleBis: 12, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "AB", setter: this.SetDatumAbAu, getter: this.DatumAbAu, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 13-20 Letzter Tag AU
                    cfeld.Add(new CFeld.Feld(stelleVon: 13, stelleBis: 20, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "LETZTAG", setter: this.SetLetztTagAu, getter: this.LetztTagAu, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 21-28 Datum egz_bis
                    cfeld.Add(new CFeld.Feld(stelleVon: 21, stelleBis: 28, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "EGZBIS", setter: this.SetWeiterGezArbEntgeltBis, getter: this.WeiterGezArbEntgeltBis, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 29 Kennzeichen V. netto
                    cfeld.Add(new CFeld.Feld(stelleVon: 29, stelleBis: 29, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "AE-VERGLEICHNETTO", setter: this.SetKennzVergleichNetto, getter: this.KennzVergleichNetto, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 30-37 Datum Ae Bis
                    cfeld.Add(new CFeld.Feld(stelleVon: 30, stelleBis: 37, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "AEBIS", setter: this.SetArbEntgeltBis, getter: this.ArbEntgeltBis, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 38-45 Datum Ende BV AM
                    cfeld.Add(new CFeld.Feld(stelleVon: 38, stelleBis: 45, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "BEENDAVAM", setter: this.SetArbeitsverhEndeAm, getter: this.ArbeitsverhEndeAm, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 46-53 Datum Ende BV ZUM
                    cfeld.Add(new CFeld.Feld(stelleVon: 46, stelleBis: 53, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "BEENDAVZUM", setter: this.SetArbeitsverhEndeZum, getter: this.ArbeitsverhEndeZum, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 54-55 Grund Beendigung
                    cfeld.Add(new CFeld.Feld(stelleVon: 54, stelleBis: 55, anzahlZeichen: 2, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "GRUNDBEEND", setter: this.SetGrundBeend, getter: this.GrundBeend, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 56 Kennzeichen pflz
                    cfeld.Add(new CFeld.Feld(stelleVon: 56, stelleBis: 56, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "PFLZUSCHLAG", setter: this.SetPfZuschlag, getter: this.PfZuschlag, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 57 Kennzeichen Arbeitszeitmod
                    cfeld.Add(new CFeld.Feld(stelleVon: 57, stelleBis: 57, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "ARBZEITMOD", setter: this.SetArbzeitMod, getter: this.ArbzeitMod, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 58 Kennzeichen Kurzarbeitszeit
                    cfeld.Add(new CFeld.Feld(stelleVon: 58, stelleBis: 58, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "MM-KUG", setter: this.SetKennzKurzArbeitszeit, getter: this.KennzKurzArbeitszeit, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 59-66 Kurzarbeitszeitbeginn
                    cfeld.Add(new CFeld.Feld(stelleVon: 59, stelleBis: 66, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "KUG-BEGINN", setter: this.SetKurzArbeitszeitBeginn, getter: this.KurzArbeitszeitBeginn, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 67-74 Kurzarbeitszeitende
                    cfeld.Add(new CFeld.Feld(stelleVon: 67, stelleBis: 74, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "KUG-ENDE", setter: this.SetKurzArbeitszeitEnde, getter: this.KurzArbeitszeitEnde, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 75  Kennzeichen abm
                    cfeld.Add(new CFeld.Feld(stelleVon: 75, stelleBis: 75, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "ABM", setter: this.SetKennzAbm, getter: this.KennzAbm, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 76-83 Datum LAG-BEGINN 1
                    cfeld.Add(new CFeld.Feld(stelleVon: 76, stelleBis: 83, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-BEGINN 1", setter: this.SetLagBeginn1, getter: this.LagBeginn1, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 84-91 Datum LAG-ENDE 1
                    cfeld.Add(new CFeld.Feld(stelleVon: 84, stelleBis: 91, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-ENDE 1", setter: this.SetLagEnde1, getter: this.LagEnde1, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 92-99 Datum LAG-BEGINN 2
                    cfeld.Add(new CFeld.Feld(stelleVon: 92, stelleBis: 99, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-BEGINN 2", setter: this.SetLagBeginn2, getter: this.LagBeginn2, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 100-107 Datum LAG-ENDE 2
                    cfeld.Add(new CFeld.Feld(stelleVon: 100, stelleBis: 107, anzahlZeichen: 8, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.MussangabeBedingungen, name: "LAG-ENDE 2", setter: this.SetLagEnde2, getter: this.LagEnde2, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));
                    //FELD 108 Merkmal Knappschaft
                    cfeld.Add(new CFeld.Feld(stelleVon: 108, stelleBis: 108, anzahlZeichen: 1, datenTyp: CFeld.Feld.DatenTyp.Numerisch, artTyp: CFeld.Feld.ArtTyp.Mussangabe, name: "MM-KNAPPSCHAFT", setter: this.SetMerkmalKnappschaft, getter: this.MerkmalKnappschaft, subStein: BausteinGemeinsam.BauSteinTyp.Ohne));

                    break;
            }

            return cfeld;
        }

        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetDatumAbAu(string name, int index)
        {
            // Each Set... method is called only through the field table, with the field name from
            // that table and index 0. It stores the string returned by CFeldHelper for that field;
            // the value is not converted or checked here.
            DatumAbAu = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetAeErstattung(string name, int index)
        {
            // This field is read only in the "07" to "11" layouts; in the default layout position
            // 13 belongs to LETZTAG.
            AeErstattung = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetLetztTagAu(string name, int index)
        {
            // This field is read only by the default layout, at positions 13-20.
            LetztTagAu = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetWeiterGezArbEntgeltBis(string name, int index)
        {
            WeiterGezArbEntgeltBis = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetKennzVergleichNetto(string name, int index)
        {
            // This field is absent from the "09"–"11" layout, so it stays unset for those
            // versions.
            KennzVergleichNetto = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetArbEntgeltBis(string name, int index)
        {
            // This field is absent from the "09"–"11" layout, so it stays unset for those
            // versions.
            ArbEntgeltBis = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetArbeitsverhEndeAm(string name, int index)
        {
            ArbeitsverhEndeAm = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetArbeitsverhEndeZum(string name, int index)
        {
            ArbeitsverhEndeZum = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetGrundBeend(string name, int index)
        {
            GrundBeend = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetPfZuschlag(string name, int index)
        {
            PfZuschlag = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetArbzeitMod(string name, int index)
        {
            ArbzeitMod = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetKennzKurzArbeitszeit(string name, int index)
        {
            KennzKurzArbeitszeit = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetKurzArbeitszeitBeginn(string name, int index)
        {
            KurzArbeitszeitBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetKurzArbeitszeitEnde(string name, int index)
        {
            KurzArbeitszeitEnde = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetKennzAbm(string name, int index)
        {
            // This field is read only by "07" (position 68) and the default layout (position 75).
            KennzAbm = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetLagBeginn1(string name, int index)
        {
            LagBeginn1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetLagEnde1(string name, int index)
        {
            LagEnde1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetLagBeginn2(string name, int index)
        {
            LagBeginn2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetLagEnde2(string name, int index)
        {
            LagEnde2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Setzt den entsprechenden Wert in das gerechnete Feld
        /// </summary>
        /// <param name="name">der Name des Feldes</param>
        /// <param name="index">der index des Feldes</param>
        private void SetMerkmalKnappschaft(string name, int index)
        {
            // This field is read only by the default layout, as its last position 108.
            MerkmalKnappschaft = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// gibt eine Zeichenkette zurück
        /// </summary>
        /// <param name="versionsNr">gibt an, welche DSLW-Version versendet werden soll</param>
        /// <returns>gibt eine Zeichenkette zurük</returns>
        public string ToString(string versionsNr)
        {
            // Kennung is overwritten from SteinTyp, so the output always carries this block's
            // identifier, even if the parsed buffer held a different one.
            Kennung = GetSteinTyp(SteinTyp);
            // The layout is rebuilt for the requested version, not the one used when reading. This
            // captures the current property values and also resets Laenge to that version's
            // length. Output for a version lacking a field omits that value. For example, writing
            // a block read with the default layout as "09" drops LetztTagAu and
            // MerkmalKnappschaft.
            var felder = SetFelder(versionsNr);
            var blockAlsText = new StringBuilder(string.Empty);
            // Fields are appended in table order, and each one contributes its own fixed-width
            // text. The result is the concatenation from position 1 up to the layout's last
            // StelleBis.
            foreach (var f in felder.Felder)
            {
                // GetFieldValue is given the field's value and name, so formatting and width
                // follow that field's definition in this table.
                blockAlsText.Append(felder.GetFieldValue(f.Name, f.FieldValue));
            }
            // The returned text holds only this block; the OffSet from reading plays no part in
            // the layout of the output.
            return blockAlsText.ToString();
        }
    }
}
