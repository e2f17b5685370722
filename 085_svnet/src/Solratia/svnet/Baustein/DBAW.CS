using System;
using Solratia.svnet.Feld;


namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Baustein Arbeitsförderung identifiziert Angaben für den Bereich
    /// Arbeitsförderung. 
    /// Der Baustein ist mandatory für jedes Meldeprogramm. Für DSLW07,
    /// DSLW08, DSLW09 und DSLW10 entfallen einzelne Felder.
    /// </summary>
    /// 
    public class DBAW : BausteinGemeinsam
    {
        #region Konstruktor
        public DBAW(string zeile, int offset, string dslwVersion)
        {
            SteinTyp = BauSteinTyp.DBAW;

            // Empty line does not make sense
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            var feldHelper = new CFeld(Zeile, OffSet);

            if (dslwVersion == "07" || dslwVersion == "08" || dslwVersion == "09" || dslwVersion == "10")
            {
                Laenge = 10;
                feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                feldHelper.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TAGE-1", SetTage1, BausteinGemeinsam.BauSteinTyp.Ohne));
                feldHelper.Add(new CFeld.Feld(7, 8, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TAGE-2", SetTage2, BausteinGemeinsam.BauSteinTyp.Ohne));
                feldHelper.Add(new CFeld.Feld(9, 10, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TAGE-3", SetTage3, BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                Laenge = 58;
                feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                feldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BG1", SetBeginn1, BausteinGemeinsam.BauSteinTyp.Ohne));
                feldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EN1", SetEnde1, BausteinGemeinsam.BauSteinTyp.Ohne));
                feldHelper.Add(new CFeld.Feld(21, 22, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG1", SetTage1, BausteinGemeinsam.BauSteinTyp.Ohne));
                feldHelper.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BG2", SetBeginn2, BausteinGemeinsam.BauSteinTyp.Ohne));
                feldHelper.Add(new CFeld.Feld(31, 38, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EN2", SetEnde2, BausteinGemeinsam.BauSteinTyp.Ohne));
                feldHelper.Add(new CFeld.Feld(39, 40, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG2", SetTage2, BausteinGemeinsam.BauSteinTyp.Ohne));
                feldHelper.Add(new CFeld.Feld(41, 48, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BG3", SetBeginn3, BausteinGemeinsam.BauSteinTyp.Ohne));
                feldHelper.Add(new CFeld.Feld(49, 56, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EN3", SetEnde3, BausteinGemeinsam.BauSteinTyp.Ohne));
                feldHelper.Add(new CFeld.Feld(57, 58, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG3", SetTage3, BausteinGemeinsam.BauSteinTyp.Ohne));
            }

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
        private void SetBeginn1(string name, int index)
        {
            Beginn1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde1(string name, int index)
        {
            Ende1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTage1(string name, int index)
        {
            Tage1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginn2(string name, int index)
        {
            Beginn2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde2(string name, int index)
        {
            Ende2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTage2(string name, int index)
        {
            Tage2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginn3(string name, int index)
        {
            Beginn3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEnde3(string name, int index)
        {
            Ende3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTage3(string name, int index)
        {
            Tage3 = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region Properties
        public string Beginn1 { get; private set; }

        public string Ende1 { get; private set; }

        public string Tage1 { get; private set; }

        public string Beginn2 { get; private set; }

        public string Ende2 { get; private set; }

        public string Tage2 { get; private set; }

        public string Beginn3 { get; private set; }

        public string Ende3 { get; private set; }

        public string Tage3 { get; private set; }
        #endregion
    }
}
