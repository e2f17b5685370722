/*
 * Maps each variant to German display strings: a name, the label of its identifier, and that label
 * with a lower- or upper-case article. Both article methods take the label from
 * GetBezeichnungDerId, so changing a label there changes their output too. Any value other than AG
 * and LE falls to the default branch and yields "Ungültig".
 */
namespace SOLRATIA.dakota
{
    public static class Variante
    {
        public enum DakotaVarianteEnum
        {
            Ungueltig = 0,
            /// <summary>
            /// Alle has no case in any method below, so it gets "Ungültig" like Ungueltig does.
            /// </summary>
            Alle = 1,
            AG = 10,
            LE = 30,
        }

        public static string GetName(DakotaVarianteEnum variante)
        {
            switch (variante)
            {
                case DakotaVarianteEnum.AG:
                    return "dakota.ag";
                case DakotaVarianteEnum.LE:
                    return "dakota.le";
                default:
                    return "Ungültig";
            }
        }

        public static string GetBezeichnungDerId(DakotaVarianteEnum variante)
        {
            switch (variante)
            {
                case DakotaVarianteEnum.AG:
                    return "Betriebsnummer";
                case DakotaVarianteEnum.LE:
                    return "Institutionskennzeichen";
                default:
                    return "Ungültig";
            }
        }

        public static string GetNameMitArtikelDerId(DakotaVarianteEnum variante)
        {
            switch (variante)
            {
                case DakotaVarianteEnum.AG:
                    // The article matches the grammatical gender of the label: feminine
                    // Betriebsnummer takes "die", neuter Institutionskennzeichen takes "das".
                    return "die " + GetBezeichnungDerId(variante);
                case DakotaVarianteEnum.LE:
                    return "das " + GetBezeichnungDerId(variante);
                default:
                    return "Ungültig";
            }
        }
        /// <summary>
        /// Same as the method above but capitalised for sentence starts, e.g. LE gives "Das
        /// Institutionskennzeichen".
        /// </summary>
        public static string GetNameMitArtikelGrossDerId(DakotaVarianteEnum variante)
        {
            switch (variante)
            {
                case DakotaVarianteEnum.AG:
                    return "Die " + GetBezeichnungDerId(variante);
                case DakotaVarianteEnum.LE:
                    return "Das " + GetBezeichnungDerId(variante);
                default:
                    return "Ungültig";
            }
        }
    }
}
