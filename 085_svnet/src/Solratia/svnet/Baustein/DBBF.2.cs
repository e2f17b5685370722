/*
 * Parses the fixed-width head of a block from a string buffer at a given offset, then parses as
 * many DBBFBF sub-records as its count field announces, placed right after the head. Field
 * positions are registered in a CFeld table whose setter delegates fill this object's properties.
 * The table must be stored in CFeldHelper before the setters run, because each setter reads its
 * value through it. Parsing stops early once KennungKorrekt turns false.
 */
using System;
using System.Collections.Generic;
using SOLRATIA.svnet.BausteinSub;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// Patientendatenblock Behandlungsfall
    /// </summary>
    public class DBBF: BausteinGemeinsam
    {
        /// <summary>
        /// DBBFBF Datensätze
        /// </summary>
        public List<DBBFBF> Daten = null;

        /// <summary>
        /// Konstruktor DBBF Kopf
        /// </summary>
        /// <param name="zeile">Der zu parsende String</param>
        /// <param name="offset">Der Parsing Offset</param>
        public DBBF(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBBF;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            LaengeBf = 0;
            Zeile = zeile;
            Daten = new List<DBBFBF>();

            CFeld cFeldHelper = new CFeld(Zeile, OffSet);
            Laenge = 20;
            // Positions are 1-based and inclusive: KE covers 1–4, the one-digit count covers 5 and
            // the reserve covers 6–20, so the widths 4+1+15 add up to Laenge 20.
            cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANBF", new CFeld.Feld.SetValue(SetAnzahlBf), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(6, 20, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE", new CFeld.Feld.SetValue(SetReserve), BauSteinTyp.Ohne));

            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            // Checks the field table itself: the last registered field must end exactly at Laenge,
            // so changing a width without adjusting Laenge throws here.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

            // Must come before the setter loop, since SetAnzahlBf and SetReserve read through
            // CFeldHelper.
            CFeldHelper = cFeldHelper;

            // KE is registered first, so its setter runs before the others; once KennungKorrekt is
            // false, the remaining fields stay unset.
            foreach (CFeld.Feld feld in cFeldHelper.Felder)
            {
                feld.Setter.Invoke(feld.Name, 0);
                if (!KennungKorrekt)
                    break;
            }

            // The count comes from the single ANBF digit, so 0 to 9 records; with 0 or a failed
            // Kennung no DBBFBF is created and LaengeBf stays 0.
            for (int i = 0; i < AnzahlBf && KennungKorrekt ; i++)
            {
                // Every record gets the same start offset just past the head (offset 0 gives 20)
                // and is told apart only by its index i.
                DBBFBF datum = new DBBFBF(Zeile, OffSet + Laenge, i);
                Daten.Add(datum);
                LaengeBf = LaengeBf + datum.Laenge;
            }
        }

        /// <summary>
        /// Methode setzt das Messageelement AnzahlBf 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetAnzahlBf(string name, int index)
        {
            AnzahlBf = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Methode setzt das Messageelement Reserve 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetReserve(string name, int index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Die Anzahl der Behandlungfälle
        /// </summary>
        public int AnzahlBf { get; private set; }

        /// <summary>
        /// Die aufsummierten Längen der Behandlungsfall
        /// </summary>
        public int LaengeBf { get; }

        /// <summary>
        /// Das Reserveelement
        /// </summary>
        public string Reserve { get; private set; }
    }
}
