/*
 * Builds a delivery message that holds a list of packages. The constructor picks one of four
 * ExtraTypes from the isResponse and isSynchron flags. AddPackage validates the caller's data,
 * then creates a separate ExtraData that takes its message-level settings from this message via
 * Copy and its per-package fields from the argument, and appends that object to Packages.
 */
using System;
using System.Collections.Generic;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class ExtraMeldung : ExtraData
    {
        public ExtraMeldung(KomServerType komServerType, bool isSynchron, bool isTestData, string senderId, string receiverId, CharacterEncoding characterEncoding, bool useMtom, bool useStream, bool isResponse, ExtraProfilType extraProfil = ExtraProfilType.Standard)
            : base(komServerType, isResponse ? isSynchron ? ExtraType.SyncMeldungResponse : ExtraType.MeldungResponse : isSynchron ? ExtraType.SyncMeldung : ExtraType.Meldung,
                isTestData, senderId, receiverId, characterEncoding, useMtom, useStream, extraProfil)
        {
            this.Packages = new List<ExtraData>();
        }

        public ExtraData AddPackage(ExtraData data)
        {
            ValidatePackageData(data, UseStream);

            // The one-package limit applies only to the SyncMeldung type; SyncMeldungResponse and
            // the asynchronous types accept any number of packages.
            if ((this.ExtraType == ExtraType.SyncMeldung) && (Packages.Count > 0))
            {
                    throw new ArgumentOutOfRangeException("Eine synchrone Meldung darf nur ein Package enthalten!");
                }

            // A new object is stored rather than the argument, so its DataTransforms and
            // DataContainer are fresh instances whose values are copied in, while Contacts and the
            // payload stream remain shared references. Procedure and DateiName are upper-cased
            // with ToUpper, so both must be non-null.
            ExtraData package = new ExtraData();

            package.Copy(this);
            package.ReceiverId = data.ReceiverId;
            package.TrackingNummer = data.TrackingNummer;
            package.DateifolgeNummer = data.DateifolgeNummer;
            package.DataEncoding = data.DataEncoding;
            package.NutzdatenDatei = data.NutzdatenDatei;
            package.NutzdatenDateiStream = data.NutzdatenDateiStream;
            package.Contacts = data.Contacts;
            package.Procedure = data.Procedure.ToUpper();
            package.DataTransforms.CompressionAlg = data.DataTransforms.CompressionAlg;
            package.DataTransforms.EnryptionAlg = data.DataTransforms.EnryptionAlg;
            package.DataTransforms.Length1Plain = data.DataTransforms.Length1Plain;
            package.DataTransforms.Length2Compression = data.DataTransforms.Length2Compression;
            package.DataTransforms.Length3Encrypted = data.DataTransforms.Length3Encrypted;
            package.DataContainer.Created = data.DataContainer.Created;
            package.DataContainer.DateiName = data.DataContainer.DateiName.ToUpper();

            Packages.Add(package);

            return package;
        }

        public IEnumerable<ExtraData> PackagesX()
        {
            if (Packages == null)
            {
                return new List<ExtraData>();
            }

            return this.Packages;
        }

        /// <summary>
        /// Rejects a trimmed file name shorter than five characters, and a sequence number outside
        /// 1..999999 through DateifolgeNummer.Parse, whose result is discarded. When streaming, it
        /// also rejects a missing payload stream. This runs before Packages is changed, so a failed
        /// call leaves the message as it was.
        /// </summary>
        internal void ValidatePackageData(ExtraData data, bool useStream)
        {
            if (data.DataContainer.DateiName.Trim().Length < 5)
            {
                throw new ArgumentException(string.Format("Der Dateinamen in {0} enthält weniger als {1} Zeichen!", "DataContainer", 5));
            }
            Datentypen.DateifolgeNummer.Parse(data.DateifolgeNummer);
            if (useStream && data.NutzdatenDateiStream == null)
            {
                throw new ArgumentException("Der Stream der Datei " + data.NutzdatenDatei + " ist leer!");
            }
        }
    }
}
