/*
 * Reads one fixed-width DBKA block from a text line, starting at a given offset, and exposes its
 * fields as read-only strings. The constructor first rejects an empty line or one too short for
 * the block. It then registers eleven fields with a CFeld helper, giving each a position, width,
 * type and setter callback, and checks that the last field ends at the block length. Finally it
 * calls each setter in registration order, and each setter pulls its field through the helper into
 * a property, so the helper must be stored before that loop starts.
 */
using System;
using Solratia.svnet.Feld;

// ReSharper disable once CheckNamespace
namespace Solratia.svnet.Baustein
{
    public class DBKA : BausteinGemeinsam
    {
        public DBKA(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBKA;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" darf nicht leer sein!");
            Laenge = 208;
            OffSet = offset;
            // The block occurs once, so MaxAnzahl and Anzahl are 1 and the setter loop always
            // passes index 0.
            MaxAnzahl = 1;
            Anzahl = 1;
            // The line must cover the whole block from the offset: with offset 10 and Laenge 208
            // it needs at least 218 characters, or construction stops before any field is defined.
            if(zeile.Length < OffSet + Laenge)
                throw new ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" muss mindestens {Laenge} Zeichen enthalten!");
            Zeile = zeile;
            var helper = new CFeld(Zeile, OffSet, MaxAnzahl);
            // Positions are 1-based and inclusive, so a field from 5 to 34 is 34 − 5 + 1 = 30
            // characters wide. KE is registered first, so its setter SetKennung runs before any
            // other.
            helper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(5, 34, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME1", SetName1Absender));
            helper.Add(new CFeld.Feld(35, 64, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME2", SetName2Absender));
            helper.Add(new CFeld.Feld(65, 94, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME3", SetName3Absender));
            helper.Add(new CFeld.Feld(95, 104, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "PLZZU", SetPlzBetrieb));
            helper.Add(new CFeld.Feld(105, 138, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ORT", SetOrtBetrieb));
            helper.Add(new CFeld.Feld(139, 171, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "STR", SetStrasseBetrieb));
            helper.Add(new CFeld.Feld(172, 180, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "HNR", SetHausNrBetrieb));
            helper.Add(new CFeld.Feld(181, 190, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZPO", SetPlzPostfach));
            helper.Add(new CFeld.Feld(191, 200, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "POSTFACH", SetPostfach));
            helper.Add(new CFeld.Feld(201, 208, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve));
            // Only the end of the last field is compared with Laenge, here 208, so the RESERVE
            // field must keep ending there.
            if (Laenge != helper.Felder[helper.Felder.Count - 1].StelleBis)
                throw new ArgumentException(@"Die Länge des """ + GetSteinTyp(SteinTyp) + @""" ist falsch definiert");
            // Stored before the loop because every setter reads its value through CFeldHelper.
            CFeldHelper = helper;
            foreach (var f in helper.Felder)
            {
                // ReSharper disable once PossibleNullReferenceException
                f.Setter(f.Name, 0);
                // Once KennungKorrekt is false after a setter, the remaining fields are not read
                // and their properties stay null.
                if (!KennungKorrekt)
                    break;
            }
        }

        /// <summary>
        /// Each setter copies the named field at the given index from the helper into one property,
        /// and only the constructor loop calls it.
        /// </summary>
        private void SetName1Absender(string name, int index)
        {
            Name1Absender = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName2Absender(string name, int index)
        {
            Name2Absender = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName3Absender(string name, int index)
        {
            Name3Absender = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPlzBetrieb(string name, int index)
        {
            PlzBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrtBetrieb(string name, int index)
        {
            OrtBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetStrasseBetrieb(string name, int index)
        {
            StrasseBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHausNrBetrieb(string name, int index)
        {
            HausNrBetrieb = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPlzPostfach(string name, int index)
        {
            PlzPostfach = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPostfach(string name, int index)
        {
            Postfach = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve(string name, int index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }

        public string Name1Absender { get; private set; }

        public string Name2Absender { get; private set; }

        public string Name3Absender { get; private set; }

        public string PlzBetrieb { get; private set; }

        public string OrtBetrieb { get; private set; }

        public string StrasseBetrieb { get; private set; }

        public string HausNrBetrieb { get; private set; }

        public string PlzPostfach { get; private set; }

        public string Postfach { get; private set; }

        public string Reserve { get; private set; }
    }
}
