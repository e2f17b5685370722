/*
 * Stores configuration values in an XML file laid out like an INI file, with section elements
 * under the root and key elements under each section. Each public method loads the file anew and
 * finds the section through Abschnitt; changes save the whole document back, and nothing is kept
 * between calls. Failures do not throw: the exception message goes into err with file, section and
 * key, and the method returns an empty string, an empty list or false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SOLRATIA.dakota.KonfigurationBase
{
    /// <summary>
    /// XML-Gegenstück der INI-Datei: die Kindelemente der Wurzel sind die Abschnitte, deren Kindelemente die
    /// Schlüssel, der Elementtext der Wert (&lt;Konfiguration&gt;&lt;ABSCHNITT&gt;&lt;KEY&gt;Wert&lt;/KEY&gt;...).
    /// </summary>
    public partial class GetSetValueXml
    {
        /// <summary>
        /// Used only when SetValue creates a new file; existing files keep their own root.
        /// </summary>
        private const string Wurzel = "Konfiguration";

        #region Interface

        public string GetValue(string file, string section, string key, out string err)
        {
            err = string.Empty;
            try
            {
                // A missing section or key yields an empty string with err empty, the same result
                // as an empty value; a missing file throws in Load and ends in the catch.
                return Abschnitt(XDocument.Load(file), section)?.Elements(key).FirstOrDefault()?.Value ?? string.Empty;
            }
            catch (Exception e)
            {
                err = $"Der Wert des Schlüssels \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelesen werden! {e.Message}";
                return string.Empty;
            }
        }

        public bool SetValue(string file, string section, string key, string value, out string err)
        {
            err = string.Empty;
            try
            {
                // A missing file starts as a bare root; it is written only by Save below.
                var doc = File.Exists(file) ? XDocument.Load(file) : new XDocument(new XElement(Wurzel));
                var abschnitt = Abschnitt(doc, section);
                if (abschnitt == null)
                {
                    abschnitt = new XElement(section);
                    doc.Root.Add(abschnitt);
                }

                // Replaces the first element named key or adds one. Null is stored as an empty
                // string, because SetElementValue with null would remove the element instead.
                abschnitt.SetElementValue(key, value ?? string.Empty);
                doc.Save(file);
                return true;
            }
            catch (Exception e)
            {
                err = $"Der Wert des Schlüssels \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht geschrieben werden! {e.Message}";
                return false;
            }
        }

        /// <summary>
        /// parent == null liefert die Abschnitte selbst.
        /// </summary>
        public List<string> GetAllChilddrenFromParent(string file, string parent, out string err)
        {
            err = string.Empty;
            try
            {
                var doc = XDocument.Load(file);
                // A null parent lists the root's children, that is, the section names.
                var element = parent == null ? doc.Root : Abschnitt(doc, parent);
                return element?.Elements().Select(e => e.Name.LocalName).ToList() ?? new List<string>();
            }
            catch (Exception e)
            {
                err = $"Die Einträge von \"{parent}\" der Datei \"{file}\" können nicht gelesen werden! {e.Message}";
                return new List<string>();
            }
        }

        public List<string> GetAllParents(string file, out string err)
        {
            return GetAllChilddrenFromParent(file, null, out err);
        }

        public bool DelValue(string file, string section, string key, out string err)
        {
            err = string.Empty;
            try
            {
                // A missing file, section or key counts as success and leaves the file untouched.
                if (!File.Exists(file)) return true;

                var doc = XDocument.Load(file);
                var abschnitt = Abschnitt(doc, section);
                if (abschnitt?.Element(key) == null) return true;

                // Only the first element with that name is removed; duplicates stay.
                abschnitt.Element(key).Remove();
                doc.Save(file);
                return true;
            }
            catch (Exception e)
            {
                err = $"Der Wert des Schlüssels \"{key}\" im Abschnitt \"{section}\" der Datei \"{file}\" kann nicht gelöscht werden! {e.Message}";
                return false;
            }
        }

        #endregion

        #region Implementation

        private static XElement Abschnitt(XDocument doc, string section)
        {
            // Section names match exactly and case-sensitively. The result is null when there is
            // no root or no such section, and invalid XML names throw into the caller's catch.
            return doc.Root?.Elements(section).FirstOrDefault();
        }

        #endregion
    }
}
