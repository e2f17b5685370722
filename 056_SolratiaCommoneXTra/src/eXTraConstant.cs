namespace Solratia.Common.eXTra
{
    /// <summary>
    /// Length limits and timestamp formats shared by the eXTra contracts.
    /// </summary>
    public static class eXTraConstant
    {
        /// <summary>
        /// An eXTraContainer of the XTraNachricht Standards always has 9192 bytes, not existing ones are full with zeros on the right.
        /// </summary>
        public const long EXTRA_SIZE_OFFSET = 9192;

        /// <summary>
        /// Der Vorgabe des Schnittstellendokumentes 4.1 vom 10.06.2014 (Kapitel "3.3.1.10.2.3 Aufbau eXTra-Container-C") folgend, 
        /// muss die Dateilänge des Attributes "filename" mindestens aus 5 Zeichen bestehen ("Mindestlänge 5 [in Zeichen/Bytes].").
        /// </summary>
        public const int MINIMUM_FILE_LENGTH_IN_DATACONTAINER = 5;

        /// <summary>
        /// Der Vorgabe des Schnittstellendokumentes 4.1 vom 10.06.2014 (Kapitel "3.3.1.10.2.3 Aufbau eXTra-Container-C") folgend, 
        /// muss die Gesamtlänge des Attributes "filename" mindestens aus 11 Zeichen bestehen incl. Leerzeichen, aber ohne ".XTA"
        /// (Leerzeichen sind zu berücksichtigen, denn das gesamte Attribut "filename" mit einer Variabilität von 11 bis 21 Stellen ist als Pflichtfeld zu behandeln).
        /// </summary>
        public const int MINIMUM_NAME_LENGTH_IN_DATACONTAINER = 11;
        
        /// <summary>
        /// Die Procedure darf maximal genau 3 Zeichen-Länge aufweisen.
        /// <para>Siehe Lastenheft: "2.5.1 - Restriktionen - Kennung Verfahren" - "Siehe eXTra KIT: enThemaListeVollstaendig"</para>
        /// </summary>
        public const int PROCEDURE_LENGTH = 3;

        /// <summary>
        /// Die Procedure beim StatusQuery dar maximal 20 Zeichen-Länge aufweisen
        /// </summary>
        public const int STATUSQUERY_PROCEDURE_MAX_LENGTH = 20;

        /// <summary>
        /// Format des Zeitstempels, wird für das parsen des von KomServer zurückgegebenen Zeitstempel benötigt.
        /// Stimmt das Zeitstempel-Format des von KomServer zurückgegebenen Zeitstempel nicht auf das unten definiert überein so wirft es aktuell ein SolratiaExcpetion.
        /// Mögliche .NET Datum- und Zeit-Formatierungszeichenfolgen: http://msdn.microsoft.com/en-us/library/8kb3ddd4.aspx
        /// </summary>
        public static string[] eXTraTimeStampParseFormats { get; } = {
                                                                           "yyyy-MM-ddTHH:mm:ss.0Z",
                                                                           "yyyy-MM-ddTHH:mm:ss",
                                                                           "yyyy-MM-ddTHH:mm:ss.fffzzz"     // XMeld
                                                                      };

        /// <summary>
        /// Ausgabeformat für den Zeitstempel.
        /// Wird in der <see cref="TransportHeaderInterface.BuildRequestTransport()"/> Methode benutzt.
        /// Mögliche .NET Datum- und Zeit-Formatierungszeichenfolgen: http://msdn.microsoft.com/en-us/library/8kb3ddd4.aspx
        /// </summary>
        public static string eXTraTimeStampOutputFormat { get; } = "{0:yyyy-MM-ddTHH:mm:ss.0Z}";
    }
}
