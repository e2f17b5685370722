namespace SOLRATIA.svnet.Baustein
{
    using System;
    using Feld;

    /// <summary>
    /// DBSB
    /// Datenbaustein Beitragsgruppenaenderung
    /// </summary>
    public class DBSB : BausteinGemeinsam
    {
        /// <summary>
        /// DBSB 
        /// Datenbaustein Beitragsgruppenaenderung
        /// </summary>
        /// <param name="zeile">Komplette Datenzeile</param>
        /// <param name="offset">Offset innerhalb der Datenzeile</param>
        public DBSB(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBSB;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }

            Laenge = 19;
            OffSet = offset;
            // This is the only segment here with MaxAnzahl above 1, which allows up to 99
            // occurrences. Each instance still parses exactly one occurrence, with Anzahl 1 and
            // index 0.
            MaxAnzahl = 99;
            Anzahl = 1;
            Zeile = zeile;

            // ReSharper disable once UseObjectOrCollectionInitializer
            var cZeile = new CFeld(Zeile, OffSet);
            cZeile.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
            cZeile.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "PERSBYGRBEG", SetAenderungBeginn));
            // The four contribution-group characters (KV, RV, ALV, PV) are optional single
            // characters at positions 13–16. Personengruppe is marked as mandatory under
            // conditions.
            cZeile.Add(new CFeld.Feld(13, 13, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KV B", SetBeitrGrpKv));
            cZeile.Add(new CFeld.Feld(14, 14, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RV B", SetBeitrGrpRv));
            cZeile.Add(new CFeld.Feld(15, 15, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ALV B", SetBeitrGrpAv));
            cZeile.Add(new CFeld.Feld(16, 16, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "PV B", SetBeitrGrpPv));
            // Personengruppe ends at position 19, which matches Laenge. Note that several field
            // names contain spaces.
            cZeile.Add(new CFeld.Feld(17, 19, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Personengruppe B", SetPersonenGruppe));

            // The buffer must be at least 19 characters long. A longer buffer is accepted.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }

            // This rejects a field table whose last end position differs from Laenge.
            if (Laenge != cZeile.Felder[cZeile.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException($"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert");
            }

            // This must be set before the setter loop, because every setter reads through
            // CFeldHelper.
            CFeldHelper = cZeile;
            foreach (var fr in cZeile.Felder)
            {
                // Setters run in field order with index 0. A wrong identifier stops the loop, so
                // all contribution-group and date properties stay null.
                fr.Setter(fr.Name, 0);
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the aenderung beginn.
        /// </summary>
        /// <value>The aenderung beginn.</value>
        public string AenderungBeginn { get; private set; }

        /// <summary>
        /// Setzt aenderung beginn
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetAenderungBeginn(string name, int index)
        {
            AenderungBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the beitr GRP kv.
        /// </summary>
        /// <value>The beitr GRP kv.</value>
        public string BeitrGrpKv { get; private set; }

        /// <summary>
        /// Setzt beitr grp kv
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetBeitrGrpKv(string name, int index)
        {
            BeitrGrpKv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the beitr GRP rv.
        /// </summary>
        /// <value>The beitr GRP rv.</value>
        public string BeitrGrpRv { get; private set; }

        /// <summary>
        /// Setzt beitr grp rv
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetBeitrGrpRv(string name, int index)
        {
            BeitrGrpRv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the beitr grp av.
        /// </summary>
        /// <value>The beitr grp av.</value>
        public string BeitrGrpAv { get; private set; }

        /// <summary>
        /// Setzt beitr grp av
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetBeitrGrpAv(string name, int index)
        {
            BeitrGrpAv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the beitr GRP pv.
        /// </summary>
        /// <value>The beitr GRP pv.</value>
        public string BeitrGrpPv { get; private set; }

        /// <summary>
        /// Setzt beitr grp pv
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetBeitrGrpPv(string name, int index)
        {
            BeitrGrpPv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets the personen gruppe.
        /// </summary>
        /// <value>The personen gruppe.</value>
        public string PersonenGruppe { get; private set; }

        /// <summary>
        /// Setzt personen gruppe
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Feld Index</param>
        private void SetPersonenGruppe(string name, int index)
        {
            PersonenGruppe = CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
