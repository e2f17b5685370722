using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    public class DBBG : BausteinGemeinsam
    {
        #region Konstruktor

        /// <summary>
        /// Der Baustein DBBG wird bei Abmeldungen wegen Tod (33), beim Bezug von Pflegeunterstützungsgeld (34) bzw wenn der Tag der
        /// sozialversicherungsrechtlichen Beendigung mit dem Tag der Abmeldung zusammenfällt (57) aufgebaut 
        /// und mit den entsprechenden Entgelten, Zeiträumen und Rechtskreisangaben gefüllt.
        /// Der Baustein enthält drei Abschnitte, welche jedoch alle identische Felder beinhalten, sodass der Baustein im Folgenden doppelt angeführt ist.
        /// brauchen wir nur abschnitt 1
        /// </summary>
        public DBBG(String zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBBG;

            // Empty line does not make sense
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            Laenge = 95;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            var feldHelper = new CFeld(Zeile, OffSet);
            feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(6, 12, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GAEGKV", SetKvEntgeltLaufend, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(13, 19, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GAEGRV", SetRvEntgeltLaufend, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(20, 26, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GAEGAlV", SetAvEntgeltLaufend, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(27, 33, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EGAKV", SetKvEntgeltEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(34, 40, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EGARV", SetRvEntgeltEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(41, 47, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EGAAV", SetAvEntgeltEinmal, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(48, 55, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(56, 63, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", SetZeitraumEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(64, 64, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", SetRechtskreis, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(65, 66, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SVTAGE", SetSvTage, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(67, 67, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZLAUFKV", SetKennzUeberLaufEntgKv, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(68, 68, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZLAUFRV", SetKennzUeberLaufEntgRv, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(69, 69, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZLAUFAV", SetKennzUeberLaufEntgAv, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(70, 70, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZEINMKV", SetKennzUeberEinmEntgKv, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(71, 71, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZEINMRV", SetKennzUeberEinmEntgRv, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(72, 72, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZEINMAV", SetKennzUeberEinmEntgAv, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(73, 95, 23, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Wir Prüfen ob der Puffer lang genug ist
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // Überprüfung ob die deklarierte Länge mit der Länge der Feldbeschreibung übereinstimmt
            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            CFeldHelper = feldHelper;

            // In den Feldern sind die SET Kommandos definiert. Mit der invoke Methode springen wir in die Felder funktion und führen diese aus
            foreach (CFeld.Feld feld in feldHelper.Felder)
            {
                feld.Setter(feld.Name, 0);

                if (!KennungKorrekt)
                {
                    return;
                }
            }
        }
        #endregion

        #region SET METHODEN
        private void SetStornierung(String name, int index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKvEntgeltLaufend(String name, int index)
        {
            KvEntgeltLaufend = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRvEntgeltLaufend(String name, int index)
        {
            RvEntgeltLaufend = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAvEntgeltLaufend(String name, int index)
        {
            AvEntgeltLaufend = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKvEntgeltEinmal(String name, int index)
        {
            KvEntgeltEinmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRvEntgeltEinmal(String name, int index)
        {
            RvEntgeltEinmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAvEntgeltEinmal(String name, int index)
        {
            AvEntgeltEinmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumBeginn(String name, int index)
        {
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumEnde(String name, int index)
        {
            ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRechtskreis(String name, int index)
        {
            Rechtskreis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSvTage(String name, int index)
        {
            SvTage = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberLaufEntgKv(String name, int index)
        {
            KennzUeberLaufEntgKv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberLaufEntgRv(String name, int index)
        {
            KennzUeberLaufEntgRv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberLaufEntgAv(String name, int index)
        {
            KennzUeberLaufEntgAv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberEinmEntgKv(String name, int index)
        {
            KennzUeberEinmEntgKv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberEinmEntgRv(String name, int index)
        {
            KennzUeberEinmEntgRv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzUeberEinmEntgAv(String name, int index)
        {
            KennzUeberEinmEntgAv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve(String name, int index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion

        #region Properties
        /// <summary>
        /// A.KENNZST
        /// </summary>
        public String Stornierung { get; private set; }

        /// <summary>
        /// A.GAEGKV
        /// </summary>
        public String KvEntgeltLaufend { get; private set; }

        public String RvEntgeltLaufend { get; private set; }

        public String AvEntgeltLaufend { get; private set; }

        public String KvEntgeltEinmal { get; private set; }

        public String RvEntgeltEinmal { get; private set; }

        public String AvEntgeltEinmal { get; private set; }

        public String ZeitraumBeginn { get; private set; }

        public String ZeitraumEnde { get; private set; }

        public String Rechtskreis { get; private set; }

        public String SvTage { get; private set; }

        public String KennzUeberLaufEntgKv { get; private set; }

        public String KennzUeberLaufEntgRv { get; private set; }

        public String KennzUeberLaufEntgAv { get; private set; }

        public String KennzUeberEinmEntgKv { get; private set; }

        public String KennzUeberEinmEntgRv { get; private set; }

        public String KennzUeberEinmEntgAv { get; private set; }

        public String Reserve { get; private set; }
        #endregion
    }
}
