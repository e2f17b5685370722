// Stand-in for the eXTra transfer server of the receiving offices: its storage. Every received package
// lies in <folder>/<server>/<receiver id>/ as <response id>.bin (the payload as sent) and
// <response id>.xml (header data of the package); a receipt moves both into the subfolder "quittiert".
// A status query of a sender returns what lies open in its own receiver folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;

namespace ExtraServer
{
    /// <summary>
    /// Kopfdaten eines abgelegten Pakets.
    /// </summary>
    public class AblageEintrag
    {
        public string ResponseId { get; set; }

        public string RequestId { get; set; }

        public string Absender { get; set; }

        public string Empfaenger { get; set; }

        public string Verfahren { get; set; }

        public int DateifolgeNummer { get; set; }

        public CharacterEncoding Zeichensatz { get; set; }

        public bool Testdaten { get; set; }

        public DateTime Eingang { get; set; }

        public DataContainer DataContainer { get; set; }

        public DataTransforms DataTransforms { get; set; }

        public Contacts Contacts { get; set; }
    }

    public enum QuittungsErgebnis
    {
        Quittiert,
        BereitsQuittiert,
        Unbekannt
    }

    internal sealed class Ablage
    {
        private const string Quittiert = "quittiert";

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(AblageEintrag));

        public Ablage(string verzeichnis)
        {
            Verzeichnis = verzeichnis;
            Directory.CreateDirectory(verzeichnis);
        }

        public string Verzeichnis { get; }

        public string Speichere(string server, AblageEintrag eintrag, byte[] nutzdaten)
        {
            var ordner = Ordner(server, eintrag.Empfaenger);
            Directory.CreateDirectory(ordner);
            var datei = Path.Combine(ordner, eintrag.ResponseId + ".bin");
            File.WriteAllBytes(datei, nutzdaten);
            using (var stream = File.Create(Path.Combine(ordner, eintrag.ResponseId + ".xml")))
            {
                Serializer.Serialize(stream, eintrag);
            }
            return datei;
        }

        /// <summary>
        /// Die noch nicht quittierten Pakete an den Empfänger, in der Reihenfolge ihres Eingangs.
        /// </summary>
        public List<AblageEintrag> Offene(string server, string empfaenger)
        {
            var ordner = Ordner(server, empfaenger);
            if (!Directory.Exists(ordner))
                return new List<AblageEintrag>();

            return Directory.GetFiles(ordner, "*.xml")
                .Select(datei =>
                {
                    using var stream = File.OpenRead(datei);
                    return (AblageEintrag)Serializer.Deserialize(stream);
                })
                .OrderBy(eintrag => eintrag.Eingang)
                .ToList();
        }

        public byte[] Nutzdaten(string server, AblageEintrag eintrag)
        {
            return File.ReadAllBytes(Path.Combine(Ordner(server, eintrag.Empfaenger), eintrag.ResponseId + ".bin"));
        }

        public QuittungsErgebnis Quittiere(string server, string empfaenger, string responseId)
        {
            var ordner = Ordner(server, empfaenger);
            var ziel = Path.Combine(ordner, Quittiert);
            responseId = Name(responseId);
            if (File.Exists(Path.Combine(ziel, responseId + ".xml")))
                return QuittungsErgebnis.BereitsQuittiert;
            if (!File.Exists(Path.Combine(ordner, responseId + ".xml")))
                return QuittungsErgebnis.Unbekannt;

            Directory.CreateDirectory(ziel);
            foreach (var endung in new[] { ".bin", ".xml" })
            {
                File.Move(Path.Combine(ordner, responseId + endung), Path.Combine(ziel, responseId + endung));
            }
            return QuittungsErgebnis.Quittiert;
        }

        private string Ordner(string server, string empfaenger)
        {
            return Path.Combine(Verzeichnis, Name(server), Name(empfaenger));
        }

        private static string Name(string wert)
        {
            var name = string.IsNullOrWhiteSpace(wert) ? "_" : wert.Trim();
            return Path.GetInvalidFileNameChars().Aggregate(name, (n, c) => n.Replace(c, '_'));
        }
    }
}
