using System;

namespace Solratia.Common.eXTra.euBp.Melden
{
    /// <summary>
    /// eXTra-ProfileDataEpbFileInfo
    /// letzte Änderungen (mit SAT-Version):
    /// Fehlerbehebung ShipmentComplete optional bzw. mit [min occ']
    ///   Fall 1:   - Alle Meldungen für die Sendung vorhanden 
    /// </summary>
    /// <remarks>Nach Rücksprache mit SOLRATIA wird Multiple Messages welches nach Docket ID steht als deprecated erklärt.</remarks>
    public class euBPFileInfo
    {
        /// <summary>Fall 3:   - Die Meldung bildet eine in sich abgeschlossene Sendung </summary>
        public string ShipmentComplet { get; set; }

        /// <summary>Fall 4:   - Die Meldung ist nicht vollständig und wird annulliert </summary>
        public string Cancellation { get; set; }

        /// <summary> eBP-Version der Interfacespezifikation existiert bereits </summary>
        public string InterfaceVersion { get; set; }

        /// <summary> Fall 2:   - Absender vergibt die benutzerdefinierte ID, wenn eine übergeordnete Meldung mehrere Meldungen umfasst </summary> 
        public string DocketSender { get; set; }

        /// <summary> deprecated in LFD 16.07.2018</summary>
        public string MultipleMessages { get; set; }
    }
}
