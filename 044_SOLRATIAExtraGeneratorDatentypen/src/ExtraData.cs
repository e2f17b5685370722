/*
 * Carries the settings and state of one message: routing identifiers, encoding, transport options,
 * payload file or stream, request and response files, tracking numbers, byte counts and a result
 * report. The full constructor sets the routing values, creates fresh Contacts, DataTransforms and
 * DataContainer objects, stamps the local time and defaults the version to Extra15. Subclasses
 * call it with their own ExtraType. The packages of a message are themselves ExtraData instances,
 * which ExtraMeldung builds with the parameterless constructor followed by Copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class ExtraData : ICloneable
    {
        /// <summary>
        /// Chains to the full constructor with empty identifiers and None values, then creates the
        /// MtomFiles dictionary; the full constructor does not set MtomFiles itself.
        /// </summary>
        public ExtraData() : this(KomServerType.None,ExtraType.None, false, string.Empty, string.Empty, CharacterEncoding.None, false, false, ExtraProfilType.Standard)
        {
            MtomFiles = new Dictionary<string, MulipartFile>();
        }
        public ExtraData(KomServerType komServerType, ExtraType extraType, bool isTestData, string senderId, string receiverId, CharacterEncoding dataEncoding, bool useMtom, bool useStream, ExtraProfilType extraProfil)
        {
            KomServerType = komServerType;
            ExtraType = extraType;
            IsTestData = isTestData;
            SenderId = senderId;
            ReceiverId = receiverId;
            DataEncoding = dataEncoding;
            UseMtom = useMtom;
            // Local time rather than UTC, taken when the object is built; Copy later overwrites it
            // with the source's value.
            TimeStamp = DateTime.Now;
            ExtraVersion = ExtraVersion.Extra15;
            this.Contacts = new Contacts();
            Procedure = string.Empty;
            DataType = string.Empty;
            // Uses NoneDefined rather than the enum default NONE, so "not set" stays
            // distinguishable from "explicitly no compression or encryption"; all three lengths
            // start at 0.
            DataTransforms = new DataTransforms {CompressionAlg = CompressionAlg.NoneDefined, EnryptionAlg = EnryptionAlg.NoneDefined, Length1Plain = 0, Length2Compression = 0, Length3Encrypted = 0};
            DataContainer = new DataContainer();
            UseStream = useStream;
            ExtraProfil = extraProfil;
        }
        public MemoryStream Base64Stream { get; set; }

        public BusinessProcess BusinessProcess { get; set; }

        public Contacts Contacts { get; set; }

        public DataContainer DataContainer { get; set; }

        public CharacterEncoding DataEncoding { get; set; }

        public DataTransforms DataTransforms { get; set; }

        public string DataType { get; set; }

        public int DateifolgeNummer { get; set; }

        public ExtraProfilType ExtraProfil { get; set; }

        public ExtraType ExtraType { get; set; }

        public ExtraVersion ExtraVersion { get; set; }

        public bool IsTestData { get; set; }

        public KomServerType KomServerType { get; set; }

        public string Manufacturer { get; set; }

        public string MtomContentID { get; set; }

        public Dictionary<string, MulipartFile> MtomFiles { get; set; }

        public string NutzdatenDatei { get; set; }

        public Stream NutzdatenDateiStream { get; set; }

        public List<ExtraData> Packages { get; set; }

        public string Procedure { get; set; }

        public string Product { get; set; }

        public string Reason { get; set; }

        public long ReceivedBytes { get; set; }

        public string ReceiverId { get; set; }

        public Report Report { get; set; }

        public string RequestFile { get; set; }

        public Stream RequestStream { get; set; }

        public string ResponseFile { get; set; }

        public Stream ResponseStream { get; set; }

        public string Scenario { get; set; }

        public string SenderId { get; set; }

        public long SentBytes { get; set; }

        public DateTime TimeStamp { get; set; }

        public DateTime TimeStampRequest { get; set; }

        public string TrackingNummer { get; set; }

        public string TrackingNummerRequest { get; set; }

        public bool UseMtom { get; set; }

        public bool UseStream { get; set; }

        public string VerfahrensKennung { get; set; }

        public string WorkingDirectory { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: the streams, lists, the dictionary and nested
        /// objects such as DataTransforms and Report are shared with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Copies only the message-level settings listed below. ReceiverId, tracking numbers,
        /// payload, Contacts, DataTransforms and DataContainer stay untouched, which lets
        /// AddPackage fill those per package afterwards.
        /// </summary>
        public void Copy(ExtraData source)
        {
            KomServerType = source.KomServerType;
            ExtraType = source.ExtraType;
            IsTestData = source.IsTestData;
            SenderId = source.SenderId;
            DataEncoding = source.DataEncoding;
            UseMtom = source.UseMtom;
            UseStream = source.UseStream;
            TimeStamp = source.TimeStamp;
            ExtraVersion = source.ExtraVersion;
            WorkingDirectory = source.WorkingDirectory;
        }
    }
}
