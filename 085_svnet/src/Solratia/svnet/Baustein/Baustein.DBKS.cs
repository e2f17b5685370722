/*
 * Reads a 220-character DBKS block into three fields: an identifier, a one-digit numeric flag and
 * a 215-character data field. It uses a CFeld helper, a length check and a setter loop that stops
 * early when the identifier check fails.
 */
using System;
using Solratia.svnet.Feld;

// ReSharper disable once CheckNamespace
namespace Solratia.svnet.Baustein
{
    public class DBKS : BausteinGemeinsam
    {
        public DBKS(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBKS;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" darf nicht leer sein!");
            Laenge = 220;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            var helper = new CFeld(Zeile, OffSet);
            helper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZKS", SetKennzeichenDaten));
            // DATEN spans positions 6 to 220, which is 215 characters, so it ends exactly at
            // Laenge and passes the check below.
            helper.Add(new CFeld.Feld(6, 220, 215, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "DATEN", SetDaten));
            // The whole line must hold at least 220 characters; OffSet is not added in this check.
            if (Zeile.Length < Laenge)
                throw new ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" muss mindestens {Laenge} Zeichen enthalten!");
            if (Laenge != helper.Felder[helper.Felder.Count - 1].StelleBis)
                throw new ArgumentException(@"Die Länge des """ + GetSteinTyp(SteinTyp) + @""" ist falsch definiert");
            CFeldHelper = helper;
            foreach (var f in helper.Felder)
            {
                // ReSharper disable once PossibleNullReferenceException
                f.Setter(f.Name, 0);
                // Once KennungKorrekt is false after a setter, the loop stops and the later
                // properties stay null.
                if (!KennungKorrekt)
                    break;
            }
        }

        private void SetKennzeichenDaten(string name, int index)
        {
            KennzeichenDaten = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDaten(string name, int index)
        {
            Daten = CFeldHelper.GetFieldValueToString(name, index);
        }

        public string KennzeichenDaten { get; private set; }

        public string Daten { get; private set; }
    }
}
