namespace Solratia.dakota.Enumeration
{
    /// <summary>
    /// Aufzählung für den Formularstatus
    /// </summary>
    internal enum FormularStatus
    {
        /// <summary>
        /// Formular ist in bearbeitung
        /// </summary>
        InBearbeitung = 0,

        /// <summary>
        /// Formular ist OK
        /// </summary>
        Ok = 1
    }
}
