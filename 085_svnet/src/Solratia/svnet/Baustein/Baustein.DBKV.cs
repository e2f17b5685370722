/*
 * Reads a 150-character DBKV block from a line at a given offset into twenty fields, nineteen of
 * which end up in read-only string properties. The constructor rejects an empty line and registers
 * every field on a CFeld helper with its 1-based position, width, data type, kind and setter. It
 * then checks the line length and that the last field ends at 150. Only after storing the helper
 * does it call the setters in registration order, and it stops early when the identifier check
 * fails. Every value, numeric fields included, is kept as the string the helper returns.
 */
using System;
using Solratia.svnet.Feld;

// ReSharper disable once CheckNamespace
namespace Solratia.svnet.Baustein
{
    public class DBKV : BausteinGemeinsam
    {
        public DBKV(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBKV;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" darf nicht leer sein!");
            OffSet = offset;
            // One occurrence per line: MaxAnzahl and Anzahl are 1, and the setter loop always
            // passes index 0.
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            var helper = new CFeld(Zeile, OffSet);
            // Laenge is first read by the checks after the field list, so setting it after the
            // helper is created does not change their result.
            Laenge = 150;
            helper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung));
            // From KVGD through KENNZGLE-SV at position 50 the fields are registered as numeric,
            // while KENNZST just before them is alphanumeric; the setters store strings either
            // way.
            helper.Add(new CFeld.Feld(6, 7, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KVGD", SetKvGrund));
            helper.Add(new CFeld.Feld(8, 9, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SVTG", SetSvTage));
            // The 8-character numeric fields run back to back at 10–17, 18–25, 26–33, 34–41 and
            // 42–49; each width is end minus start plus one, for example 17 − 10 + 1 = 8.
            helper.Add(new CFeld.Feld(10, 17, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG-KV", SetZeitrBeginnKv));
            helper.Add(new CFeld.Feld(18, 25, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN-KV", SetZeitrEndeKv));
            helper.Add(new CFeld.Feld(26, 33, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDEG", SetLaufendesEntgelt));
            helper.Add(new CFeld.Feld(34, 41, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEG", SetEinmaligesEntgelt));
            helper.Add(new CFeld.Feld(42, 49, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBGRU-KUG", SetBeitrBemGrundlKurzarbGeld));
            helper.Add(new CFeld.Feld(50, 50, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZGLE-SV", SetGleitzone));
            // From RESERVE1 onward every field is registered as alphanumeric, including those at
            // positions 53 to 97.
            helper.Add(new CFeld.Feld(51, 51, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1));
            helper.Add(new CFeld.Feld(52, 52, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2));
            helper.Add(new CFeld.Feld(53, 60, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "JAHREG", SetJahresEntgelt));
            helper.Add(new CFeld.Feld(61, 68, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BERV", SetBeitrpflEinnahmenRv));
            helper.Add(new CFeld.Feld(69, 72, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BGRP", SetBeitragsGruppe));
            helper.Add(new CFeld.Feld(73, 73, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RECHTS", SetRechtskreis));
            helper.Add(new CFeld.Feld(74, 81, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDENTKVPV", SetLaufendesEntgeltKvPv));
            helper.Add(new CFeld.Feld(82, 89, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDENTRV", SetLaufendesEntgeltRv));
            helper.Add(new CFeld.Feld(90, 97, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "LFDENTAV", SetLaufendesEntgeltAv));
            // RESERVE3 fills the rest of the block: 150 − 98 + 1 = 53, so its end matches Laenge
            // exactly.
            helper.Add(new CFeld.Feld(98, 150, 53, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3));
            // The whole line must hold at least 150 characters; OffSet is not added in this check.
            if (Zeile.Length < Laenge)
                throw new ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" muss mindestens {Laenge} Zeichen enthalten!");
            // Only the end of the last field is compared with Laenge, so inserting or widening an
            // earlier field must still leave RESERVE3 ending at 150.
            if (Laenge != helper.Felder[helper.Felder.Count - 1].StelleBis)
                throw new ArgumentException(@"Die Länge des """ + GetSteinTyp(SteinTyp) + @""" ist falsch definiert");
            // Assigned before the loop because each setter reads its value through CFeldHelper.
            CFeldHelper = helper;
            foreach (var f in helper.Felder)
            {
                // ReSharper disable once PossibleNullReferenceException
                f.Setter(f.Name, 0);
                // KE is registered first, so its setter runs first. Once KennungKorrekt is false
                // after a setter, no later field is read and those properties remain null.
                if (!KennungKorrekt)
                    break;
            }
        }

        /// <summary>
        /// Each setter below copies the named field at the given index from the helper into one
        /// property; they differ only in the property they set.
        /// </summary>
        private void SetStornierung(string name, int index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKvGrund(string name, int index)
        {
            KvGrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSvTage(string name, int index)
        {
            SvTage = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitrBeginnKv(string name, int index)
        {
            ZeitrBeginnKv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitrEndeKv(string name, int index)
        {
            ZeitrEndeKv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLaufendesEntgelt(string name, int index)
        {
            LaufendesEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEinmaligesEntgelt(string name, int index)
        {
            EinmaligesEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitrBemGrundlKurzarbGeld(string name, int index)
        {
            BeitrBemGrundlKurzarbGeld = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGleitzone(string name, int index)
        {
            Gleitzone = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetJahresEntgelt(string name, int index)
        {
            JahresEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitrpflEinnahmenRv(string name, int index)
        {
            BeitrpflEinnahmenRv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragsGruppe(string name, int index)
        {
            BeitragsGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRechtskreis(string name, int index)
        {
            Rechtskreis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLaufendesEntgeltKvPv(string name, int index)
        {
            LaufendesEntgeltKvPv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLaufendesEntgeltRv(string name, int index)
        {
            LaufendesEntgeltRv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLaufendesEntgeltAv(string name, int index)
        {
            LaufendesEntgeltAv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve3(string name, int index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// These properties are set only by the constructor's setter loop, and a value stays null
        /// when the loop stopped before its field.
        /// </summary>
        public string Stornierung { get; private set; }

        public string KvGrund { get; private set; }

        public string SvTage { get; private set; }

        public string ZeitrBeginnKv { get; private set; }

        public string ZeitrEndeKv { get; private set; }

        public string LaufendesEntgelt { get; private set; }

        public string EinmaligesEntgelt { get; private set; }

        public string BeitrBemGrundlKurzarbGeld { get; private set; }

        public string Gleitzone { get; private set; }

        public string Reserve1 { get; private set; }

        public string Reserve2 { get; private set; }

        public string JahresEntgelt { get; private set; }

        public string BeitrpflEinnahmenRv { get; private set; }

        public string BeitragsGruppe { get; private set; }

        public string Rechtskreis { get; private set; }

        public string LaufendesEntgeltKvPv { get; private set; }

        public string LaufendesEntgeltRv { get; private set; }

        public string LaufendesEntgeltAv { get; private set; }

        public string Reserve3 { get; private set; }
    }
}
