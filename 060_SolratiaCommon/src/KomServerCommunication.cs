using System;
using Solratia.Common.Enumeration;
using SOLRATIA.dakota.Datentypen;

namespace Solratia.Common
{
    /// <summary>
    /// Die Klasse KomServerCommunication ist eine Datenklasse
    /// </summary>
    public class KomServerCommunication
    {
        /// <summary>
        /// die ID des zugehörigen KomServers
        /// </summary>
        public int KomServerId { get; set; }

        /// <summary>
        /// die servicekennzeichnung des Kom-Servers
        /// </summary>
        public eKomServerFunction FunctionId { get; set; }

        /// <summary>
        /// Gültigkeit ab Datum
        /// </summary>
        public DateTime ValidFrom { get; set; }

        /// <summary>
        /// Die Betriebsnummer
        /// </summary>
        public ArbeitgeberNummer BetriebsNummer { get; set; }

        /// <summary>
        /// die domain oder IP-Adresse
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// der Port des KomServer
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Wird die Authentifizierung benötigt
        /// </summary>
        public bool IsAuthetificationRequired { get; set; }

        /// <summary>
        /// das zu verwendete Verschlüsselungsverfahren
        /// </summary>
        public eEncryptionAlgorithm EncryptionAlgorithm { get; set; }

        /// <summary>
        /// das zu verendente Kompressionsverfahren
        /// </summary>
        public eCompressionAlgorithm CompressionAlgorithm { get; set; }

        /// <summary>
        /// die maximale Anzahl von Dateien je Sendung/Anfrage o.ä.
        /// </summary>
        public int MaximumCount { get; set;}

        /// <summary>
        /// die maximale Größe jeder Datei
        /// </summary>
        public int MaximumSizeFile { get; set; }

        /// <summary>
        /// werden Test-Indikatoren gesetzt
        /// </summary>
        public bool IsSetTestindicator { get; set; }

        /// <summary>
        /// methode zum kopieren des eigenen Inhalts in ein neues Ojekt
        /// </summary>
        /// <returns>das Kopierte Objekt</returns>
        public KomServerCommunication Copy()
        {
            // BetriebsNummer is given a new ArbeitgeberNummer so the copy does not share it with
            // the original. A null BetriebsNummer throws NullReferenceException here.
            return new KomServerCommunication
            {
                KomServerId = this.KomServerId,
                FunctionId = this.FunctionId,
                ValidFrom = this.ValidFrom,
                BetriebsNummer = new ArbeitgeberNummer { Value = this.BetriebsNummer.Value },
                Url = this.Url,
                Port = this.Port,
                IsAuthetificationRequired = this.IsAuthetificationRequired,
                EncryptionAlgorithm = this.EncryptionAlgorithm,
                CompressionAlgorithm = this.CompressionAlgorithm,
                MaximumCount = this.MaximumCount,
                MaximumSizeFile = this.MaximumSizeFile,
                IsSetTestindicator = this.IsSetTestindicator
            };
        }

    }
}
