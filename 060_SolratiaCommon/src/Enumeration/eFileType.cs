namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Die verschiedenen Dateitypen bzw <see cref="eExtraScenario"/>
    /// </summary>
    public enum eFileType
    {
        /// <summary>
        /// Not set/unknown
        /// </summary>
        None = 0,
        /// <summary>
        /// 300er Datei
        /// </summary>
        File300 = 1,
        /// <summary>
        /// Gesichter Satz mit abgelegter 300er Datei
        /// </summary>
        GAmSi = 2,
        /// <summary>
        /// Displayable types: Quittung (RZ) oder Empfangsbekenntnis / Rückgabemeldung (CS/FV)
        /// </summary>
        Quittungen = 3,
        /// <summary>
        /// Test
        /// </summary>
        Test = 4,
    }
}//-- Ns
