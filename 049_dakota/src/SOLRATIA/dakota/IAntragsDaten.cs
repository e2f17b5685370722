namespace Solratia.dakota
{
    /// <summary>
    /// Interface für einen Antrag
    /// </summary>
    public interface IAntragsDaten
    {
        /// <summary>
        ///     Klasse ZertifikatBeantragen
        /// </summary>
        ZertifikatBeantragen ZertifikatBeantragen
        {
            get;
        }

        /// <summary>
        /// Füllt Formular von Zusammenfassung
        /// </summary>
        void FuelleFormular();

        /// <summary>
        /// Prüft Formular von Zusammenfassung
        /// </summary>
        bool PruefeFormular();

        /// <summary>
        /// Steuerung weiter button
        /// </summary>
        bool WeiterEnabled
        {
            // Settable so a wizard page can turn the next button on or off itself, while the back
            // button state is only read.
            get;
            set;
        }

        /// <summary>
        /// Zurück Button kann Aktiviert werden
        /// </summary>
        bool ZurueckEnabled
        {
            get;
        }
    }
}
