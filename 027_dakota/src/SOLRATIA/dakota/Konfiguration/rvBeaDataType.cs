namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Gibt den XPath an und liefert die Base64 codierten Inhalte (z. Bsp. für Anlagen))
    /// </summary>
    public class rvBeaDataType
    {
        /// <summary>
        /// Ruft das Expression ab bzw. legt es fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Expression'-Parameters.
        /// </value>
        public string Expression { get; set; }
        /// <summary>
        /// Ruft das Type ab bzw. legt es fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Type'-Parameters.
        /// </value>
        public string Type { get; set; }
    }
}
