using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    using Feld = SOLRATIA.svnet.Feld.CFeld.Feld;

    /// <summary>
    /// Im DBTN können für die Erfassung des Insolvenzgeldzeitraumes die
    /// Meldepflichten mitgegeben werden. Unter der Voraussetzung des
    /// § 165 SGB III stehen die Meldepflichten der ersten Eingabe im
    /// DBTN dann bereits in der Übertragungsdatei zur Verfügung. Im
    /// Rahmen der Berechnungszeile kann dann eine Anpassung
    /// vorgenommen werden, wenn die Voraussetzungen des § 165 SGB
    /// III nicht vorgelegen haben.
    /// </summary>
    public class DBTN : BausteinGemeinsam
    {
        /// <summary>
        /// Parses one 108-character DBTN line starting at offset. It has a single layout with three
        /// groups: immediate reporting duty, insolvency levy and U1 levy. Each group has a flag, a
        /// decision date, a validity date and a 15-character collecting-body field.
        /// </summary>
        public DBTN(string zeile, int offset)
        {
            this.SteinTyp = BausteinGemeinsam.BauSteinTyp.DBTN;
            // A null or empty buffer is rejected before any field is defined, so no property gets
            // a value.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(this.SteinTyp)));
            }
            else
            {
                this.Laenge = 108;
                this.OffSet = offset;
                this.MaxAnzahl = 1;
                this.Anzahl = 1;

                this.Zeile = zeile;
                var CFeldHelper = new CFeld(Zeile, OffSet);

                // Positions are 1-based and inclusive, and the groups follow each other with no
                // gap: 5 to 36, 37 to 68 and 69 to 100 are each 32 characters (1 + 8 + 8 + 15).
                // RESERVE, at 101 to 108, closes the block at Laenge. KE must stay first so the
                // identifier check in the loop below runs before any other field is read.
                CFeldHelper.Add(new Feld(1, 4, 4, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.Mussangabe, "KE", SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne) );
                CFeldHelper.Add(new Feld(5, 5, 1, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.Mussangabe, "SOFOPFL", SetSofortMeldepflicht, BausteinGemeinsam.BauSteinTyp.Ohne));
                // The date fields are typed numeric and 8 characters long. They are kept as raw
                // strings and are neither converted nor checked against each other here.
                CFeldHelper.Add(new Feld(6, 13, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "DATENTSO", SetDatumEntscheidungSofortMeldepflicht, BausteinGemeinsam.BauSteinTyp.Ohne));
                CFeldHelper.Add(new Feld(14, 21, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "GUELTSO", SetDatumSofortMeldepflicht, BausteinGemeinsam.BauSteinTyp.Ohne));
                // This field is alphanumeric, unlike the date fields, and is stored as read.
                CFeldHelper.Add(new Feld(22, 36, 15, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.MussangabeBedingungen, "BBNRENTSO", SetBbnrKrankenkasseSofortMeldepflicht, BausteinGemeinsam.BauSteinTyp.Ohne));
                CFeldHelper.Add(new Feld(37, 37, 1, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.Mussangabe, "INSOLVUPFL", SetInsolvenzgeldumlagePflicht, BausteinGemeinsam.BauSteinTyp.Ohne));
                CFeldHelper.Add(new Feld(38, 45, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "DATENTIU", SetDatumEntscheidungInsolvenzgeldumlagePflicht, BausteinGemeinsam.BauSteinTyp.Ohne));
                CFeldHelper.Add(new Feld(46, 53, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "GUELTIU", SetDatumInsolvenzgeldumlagePflicht, BausteinGemeinsam.BauSteinTyp.Ohne));
                CFeldHelper.Add(new Feld(54, 68, 15, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.MussangabeBedingungen, "BBNRENTIU", SetBbnrKrankenkasseInsolvenzgeldumlagePflicht, BausteinGemeinsam.BauSteinTyp.Ohne));
                CFeldHelper.Add(new Feld(69, 69, 1, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.Mussangabe, "U1PFL", SetU1Pflicht, BausteinGemeinsam.BauSteinTyp.Ohne));
                CFeldHelper.Add(new Feld(70, 77, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "DATENTU1", SetDatumEntscheidungU1Pflicht, BausteinGemeinsam.BauSteinTyp.Ohne));
                CFeldHelper.Add(new Feld(78, 85, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "GUELTU1", SetDatumU1Pflicht, BausteinGemeinsam.BauSteinTyp.Ohne));
                CFeldHelper.Add(new Feld(86, 100, 15, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.MussangabeBedingungen, "BBNRENTU1", SetBbnrKrankenkasseU1Pflicht, BausteinGemeinsam.BauSteinTyp.Ohne));
                CFeldHelper.Add(new Feld(101, 108, 8, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve, BausteinGemeinsam.BauSteinTyp.Ohne));

                // Prüfung Zeilenlänge
                if (this.Zeile.Length < this.Laenge)
                {
                    throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
                }

                // Prüfung Länge des zugrunde liegenden Datensatzes
                if (this.Laenge != CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].StelleBis)
                {
                    throw new ArgumentException(String.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(this.SteinTyp)));
                }

                // CFeldHelper must be assigned before the loop, because every Set method reads
                // through the field.
                this.CFeldHelper = CFeldHelper;

                // Alle Felder einmal initialisieren
                foreach (var feld in CFeldHelper.Felder)
                {
                    feld.Setter(feld.Name, 0);
                    if (!this.KennungKorrekt)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Kennzeichen, ob eine Sofortmeldepflicht besteht (Feld SOFOPFL).
        /// </summary>
        public string SofortMeldepflicht { get; private set; }
        /// <summary>
        /// Im Falle der Eingabe einer zurückliegenden Meldepflicht muss mit dem Feld
        /// DATENTSO angegeben werden, wann die Entscheidung zur
        /// Sofortmeldepflicht getroffen worden ist.
        /// </summary>
        public string DatumEntscheidungSofortMeldepflicht { get; private set; }
        /// <summary>
        /// Datum, ab dem die Sofortmeldepflicht gilt (Feld GUELTSO).
        /// </summary>
        public string DatumSofortMeldepflicht { get; private set; }
        /// <summary>
        /// Die Information, von welcher Krankenkasse die zuständige
        /// Einzugsstelle geführt wird, ist im Feld BBNRENTSO zu erfassen.
        /// </summary>
        public string BbnrKrankenkasseSofortMeldepflicht { get; private set; }
        /// <summary>
        /// Der DBTN gibt an, ob für den UV-Träger eine Umlagepflicht für die
        /// Insolvenzgeldumlage besteht
        /// </summary>
        public string InsolvenzgeldumlagePflicht { get; private set; }
        /// <summary>
        /// Im Falle der Eingabe einer zurückliegenden Meldepflicht muss mit dem Feld
        /// DATENTIU angegeben werden, wann die Entscheidung zur
        /// Umlagepflicht für die Insolvenzgeldumlage getroffen worden ist.
        /// </summary>
        public string DatumEntscheidungInsolvenzgeldumlagePflicht { get; private set; }
        /// <summary>
        /// Datum, ab dem die Umlagepflicht für die Insolvenzgeldumlage gilt (Feld GUELTIU).
        /// </summary>
        public string DatumInsolvenzgeldumlagePflicht { get; private set; }
        /// <summary>
        /// Die Information, von welcher Krankenkasse die zuständige
        /// Einzugsstelle geführt wird, ist im Feld BBNRENTIU zu erfassen.
        /// </summary>
        public string BbnrKrankenkasseInsolvenzgeldumlagePflicht { get; private set; }
        /// <summary>
        /// Der DBTN gibt an, ob für den UV-Träger eine Umlagepflicht für die
        /// Umlagen nach dem Aufwendungsausgleichsgesetz (AAG) besteht.
        /// </summary>
        public string U1Pflicht { get; private set; }
        /// <summary>
        /// Im Falle der Eingabe einer zurückliegenden Meldepflicht muss mit dem Feld
        /// DATENTU1 angegeben werden, wann die Entscheidung zur
        /// Umlagepflicht für das Umlageverfahren U1 (AAG) getroffen worden
        /// ist.
        /// </summary>
        public string DatumEntscheidungU1Pflicht { get; private set; }
        /// <summary>
        /// Datum, ab dem die Umlagepflicht für das Umlageverfahren U1 (AAG)
        /// gilt (Feld GUELTU1).
        /// </summary>
        public string DatumU1Pflicht { get; private set; }
        /// <summary>
        /// Die Information, von welcher Krankenkasse die zuständige
        /// Einzugsstelle geführt wird, ist im Feld BBNRENTU1 zu erfassen
        /// </summary>
        public string BbnrKrankenkasseU1Pflicht { get; private set; }
        /// <summary>
        /// Dieses Element ist grundsätzlich mit Leerzeichen zu füllen.
        /// </summary>
        public string Reserve { get; private set; }

        #region Setter

        private void SetSofortMeldepflicht(string name, int index)
        {
            SofortMeldepflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatumEntscheidungSofortMeldepflicht(string name, int index)
        {
            DatumEntscheidungSofortMeldepflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatumSofortMeldepflicht(string name, int index)
        {
            DatumSofortMeldepflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrKrankenkasseSofortMeldepflicht(string name, int index)
        {
            BbnrKrankenkasseSofortMeldepflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetInsolvenzgeldumlagePflicht(string name, int index)
        {
            InsolvenzgeldumlagePflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatumEntscheidungInsolvenzgeldumlagePflicht(string name, int index)
        {
            DatumEntscheidungInsolvenzgeldumlagePflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatumInsolvenzgeldumlagePflicht(string name, int index)
        {
            DatumInsolvenzgeldumlagePflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrKrankenkasseInsolvenzgeldumlagePflicht(string name, int index)
        {
            BbnrKrankenkasseInsolvenzgeldumlagePflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetU1Pflicht(string name, int index)
        {
            U1Pflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatumEntscheidungU1Pflicht(string name, int index)
        {
            DatumEntscheidungU1Pflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatumU1Pflicht(string name, int index)
        {
            DatumU1Pflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrKrankenkasseU1Pflicht(string name, int index)
        {
            BbnrKrankenkasseU1Pflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve(string name, int index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
    }
}
