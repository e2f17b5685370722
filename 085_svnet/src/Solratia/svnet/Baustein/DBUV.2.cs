/*
 * Parses a block head from a fixed-width string buffer, then a list of DBUVUV sub-records that
 * follow it. The version string chooses between two head layouts: a 20-character one with a
 * one-digit count and a reserve, and a 41-character one with two identifiers and a two-digit
 * count. Fields are read through a CFeld table whose setter delegates write this object's
 * properties. The parsed count then drives the sub-record loop, LaengeUv accumulates the record
 * lengths, and the version is passed on to every sub-record.
 */
using System;
using System.Collections.Generic;
using SOLRATIA.svnet.BausteinSub;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    public class DBUV: BausteinGemeinsam
    {
        /// <summary>
        /// DBUVUV Datensätze
        /// </summary>
        public List<DBUVUV> UvDaten = null;

        /// <summary>
        /// Konstruktor DBUV Kopf
        /// </summary>
        /// <param name="zeile">Der zu parsende String</param>
        /// <param name="offset">Der Parsing Offset</param>
        public DBUV(string zeile, int offset, string dsmeVersion)
        {
            SteinTyp = BauSteinTyp.DBUV;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            LaengeUv = 0;
            Zeile = zeile;
            UvDaten = new List<DBUVUV>();

            CFeld cFeldHelper = new CFeld(Zeile, OffSet);
            
            // Only the exact strings "02" and "03" select the short layout; any other value,
            // including null, falls through to the 41-character layout.
            if (dsmeVersion == "02" || dsmeVersion == "03")
            {
                Laenge = 20;
                cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANUV", new CFeld.Feld.SetValue(SetAnzahlUv), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(6, 20, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE", new CFeld.Feld.SetValue(SetReserve), BauSteinTyp.Ohne));
            }
            else
            {
                // Positions are 1-based and inclusive: KE 1–4, BBNRUV 5–19, MNR 20–39, ANUV 40–41;
                // the widths 4+15+20+2 give 41.
                Laenge = 41;
                cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(5, 19, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRUV", new CFeld.Feld.SetValue(SetBbnrUv), BauSteinTyp.Ohne));
                cFeldHelper.Add(new CFeld.Feld(20, 39, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MNR", new CFeld.Feld.SetValue(SetMitgliedsNr), BauSteinTyp.Ohne));
                // Two digits here allow up to 99 records, against one digit (up to 9) in the short
                // layout.
                cFeldHelper.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANUV", new CFeld.Feld.SetValue(SetAnzahlUv), BauSteinTyp.Ohne));
            }
            // The required minimum follows the branch taken: 20 or 41 characters.
            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            // Guards the field table: the last registered field must end exactly at Laenge, so
            // widening a field without adjusting Laenge throws here.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

            // Assigned before the loop because every setter reads its value through CFeldHelper.
            CFeldHelper = cFeldHelper;

            // Fields run in registration order with KE first; a false KennungKorrekt after any
            // setter skips the rest, leaving AnzahlUv at 0 if its field was not reached.
            foreach (CFeld.Feld feld in cFeldHelper.Felder)
            {
                feld.Setter.Invoke(feld.Name, 0);
                if (!KennungKorrekt)
                    break;
            }

            // The condition re-checks KennungKorrekt, so a failed Kennung yields an empty UvDaten
            // and a LaengeUv of 0.
            for (int i = 0; i < AnzahlUv && KennungKorrekt; i++)
            {
                // Each record starts at OffSet + Laenge (offset 100 with the long layout gives
                // 141) and is told apart only by index i.
                DBUVUV datum = new DBUVUV(Zeile, OffSet + Laenge, i, dsmeVersion);
                UvDaten.Add(datum);
                // Sums the sub-record lengths only; the head length Laenge is not included.
                LaengeUv += datum.Laenge;
            }
        }

        /// <summary>
        /// Methode setzt das Messageelement BbnrUv 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetBbnrUv(string name, int index)
        {
            BbnrUv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Methode setzt das Messageelement MitgliedsNr 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetMitgliedsNr(string name, int index)
        {
            MitgliedsNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Methode setzt das Messageelement AnzahlUv 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetAnzahlUv(string name, int index)
        {
            // The converted ANUV value sets the upper bound of the sub-record loop.
            AnzahlUv = CFeldHelper.GetFieldValueToInt(name, index);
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
        /// BBNR der UV
        /// </summary>
        public string BbnrUv { get; private set; }

        /// <summary>
        /// MitgliedsNr bei der BBNR der UV
        /// </summary>
        public string MitgliedsNr { get; private set; }

        /// <summary>
        /// Die Anzahl der UV-Datensätze
        /// </summary>
        public int AnzahlUv { get; private set; }

        /// <summary>
        /// Die aufsummierten Längen der UV-Datensätze
        /// </summary>
        public int LaengeUv { get; private set; }

        /// <summary>
        /// Das Reserveelement
        /// </summary>
        public string Reserve { get; private set; }
    }
}
