using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    public class DBBE : BausteinGemeinsam
    {
        #region Konstruktor
        /// <summary>
        /// Der Baustein DBBE ist nur bei Abgabegrund 9 (wegen Mutterschaft) und 63 (wegen Elternzeit) und 64 (wegen Beginn Elternzeit) zu füllen.
        /// Ein Eingabe für die bausteine wird im Element "Pflichtbeitraege" vor genommen
        /// </summary>
        public DBBE(String zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBBE;

            // Empty line does not make sense
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            Laenge = 28;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            var feldHelper = new CFeld(Zeile, OffSet);
            feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZAHL-BEGINN", SetZahlBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRPFLBRUTTO", SetBeitrPflBrutto, BausteinGemeinsam.BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRPFLNETTO", SetBeitrPflNetto, BausteinGemeinsam.BauSteinTyp.Ohne));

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
        private void SetZahlBeginn(String name, int index)
        {
            ZahlBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitrPflBrutto(String name, int index)
        {
            BeitrPflBrutto = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitrPflNetto(String name, int index)
        {
            BeitrPflNetto = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region Properties
        public String ZahlBeginn { get; private set; }

        public String BeitrPflBrutto { get; private set; }

        public String BeitrPflNetto { get; private set; }
        #endregion
    }
}
