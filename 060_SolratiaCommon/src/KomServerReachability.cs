using Solratia.Common.Enumeration;

namespace Solratia.Common
{
    /// <summary>
    /// Diese Klasse speichert die Erreichbarkeiten für einen KomServer.
    /// Die Erreichbarkeiten werden tagesweisen gruppiert und für das aufrufende System aufbereitet.
    /// Der Aufrufer soll nur prüfen müssen, ob die aktuelle Zeit innerhalb der gefundenen Liste der Erreichbarkeiten liegt.
    /// </summary>
    public class KomServerReachability
    {
        /// <summary>
        /// die ID des zugehörigen KomServers
        /// </summary>
        public int KomServerId { get; set; }

        /// <summary>
        /// die laufende Nummer
        /// diese ist Hilfreich, wenn verschiedene Zeitbereiche für einen KomServer (der gleiche Tag) existieren
        /// Dann kann man mit dieser lfd Nr unterscheiden ob wirklich innerhalb irgendeines Zeitpunktes ist.
        /// </summary>
        public int LfdNr { get; set; }

        /// <summary>
        /// der Tag der Verfügbarkeit
        /// </summary>
        public eTage Tag { get; set; }

        /// <summary>
        /// von um
        /// </summary>
        public string TimeFrom { get; set; }

        /// <summary>
        /// bis um
        /// </summary>
        public string TimeUntil { get; set; }

        /// <summary>
        /// methode zum kopieren des eigenen Inhalts in ein neues Ojekt
        /// </summary>
        /// <returns>das Kopierte Objekt</returns>
        public KomServerReachability Copy()
        {
            // TimeFrom and TimeUntil are copied as plain strings, so the copy shares nothing
            // mutable with the original. LfdNr is copied unchanged, so the copy keeps its position
            // among entries for the same day.
            return new KomServerReachability
            {
                KomServerId = this.KomServerId,
                LfdNr = this.LfdNr,
                Tag = this.Tag,
                TimeFrom = this.TimeFrom,
                TimeUntil = this.TimeUntil
            };
        }

    }
}
