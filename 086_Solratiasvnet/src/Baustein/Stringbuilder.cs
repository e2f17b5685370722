namespace Solratia.svnet.Baustein
{
    using System.Text;

    /// <summary>
    /// Klasse der StringBuilder
    /// </summary>
    internal class Stringbuilder
    {
        /// <summary>
        /// Variable für den String "Leer"
        /// </summary>
        private readonly string empty;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Stringbuilder"/> class.
        /// </summary>
        /// <param name="empty">der String "Leer"</param>
        public Stringbuilder(string empty)
        {
            // The passed-in text is kept unchanged for the lifetime of the instance.
            this.empty = empty;
        }
    }
}
