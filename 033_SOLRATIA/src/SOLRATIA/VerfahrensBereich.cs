/*
 * Declares the supported procedure areas as a plain enum. Members take the values zero upward in
 * declaration order, so reordering them changes their numbers.
 */
namespace SOLRATIA
{
    namespace dakota
    {
        namespace FunktionenCore
        {
            /// <summary>
            /// Verfahrensbereiche, die unterstützt werden
            /// </summary>
            public enum VerfahrensBereich
            {
                DEUEV,
                ELENA,
                AAG,
                ZAV,
                DSBD,
                EEL,
                BEA,
                BNA,
                BNZ,
                SAG,
                ALG,
            }
        }
    }
}
