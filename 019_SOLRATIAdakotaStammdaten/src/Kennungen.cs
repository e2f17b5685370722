/*
 * Loads the allowed procedure identifiers from a semicolon-separated text file and checks file
 * names against them. GetConfiguration must run first: it resolves the file, has LeseKennungen
 * pass every line after the first to AddKennung, and replaces KennungListe. Both lookups only use
 * entries of the current system variant. Their prefix length L is the VERFAHREN_KENNUNG element
 * length of AuftragsSatz. A wildcard line sets AlleDateiKennungenSindZugelassen, which lets names
 * pass without a listed match.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SOLRATIA.dakota.Common.Exceptions;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.Stammdaten
{
    public class Kennungen : KonfigurationBase.KonfigurationBase
    {
        #region Public

        /// <summary>
        /// Starts with an empty list and the flag off. Before GetConfiguration,
        /// DateiKennungZulaessig therefore accepts a name only when verfahrensKennungenIgnorieren
        /// is true.
        /// </summary>
        public Kennungen(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper)
            : base(getSystemVerzeichnis, helper)
        {
            AlleDateiKennungenSindZugelassen = false;
            KennungListe = new List<Kennung>();
        }

        /// <summary>
        /// AddKennung sets this to true. Reading never sets it back to false, so it stays on across
        /// later GetConfiguration calls unless a caller resets it.
        /// </summary>
        public bool AlleDateiKennungenSindZugelassen { get; set; }

        public List<Kennung> KennungListe { get; set; }

        /// <summary>
        /// Prüft, ob die Kennung zulässig ist. D.h. die Dateikennung, welche sich im Dateinamen vor dem Dekoder befindet, wird geprüft, ob diese in der Konfigurationsdatei enthalten ist.
        /// </summary>
        /// <param name="dateiName">Der Dateiname der evt. mit einer Erweiterung versehen ist</param>
        /// <param name="verfahrensKennungenIgnorieren">TRUE, wenn die Verfahrenskennungen ignoriert werden sollen, d.h. die Prüfung auf die Kennungen soll nicht erfolgen. FALSE anders herum.</param>
        /// <returns> TRUE wenn die Kennung zuläsisg ist, ansonsten FASLE.</returns>
        /// <remarks>Wenn "AlleDateiKennungenSindZugelassen" TRUE ist wird immer TRUE zurück gegegben.</remarks>
        public bool DateiKennungZulaessig(string dateiName, bool verfahrensKennungenIgnorieren)
        {
            // Empty names and names ending in .SICH are rejected below even when either switch is
            // set.
            var res = AlleDateiKennungenSindZugelassen || verfahrensKennungenIgnorieren;

            if (string.IsNullOrWhiteSpace(dateiName))
                return false;

            if (dateiName.EndsWith(".SICH", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // Only the first eight characters, uppercased invariantly, are examined:
            // "abc12345x.dat" becomes "ABC12345".
            var fileName = dateiName.ToUpper(CultureInfo.InvariantCulture);
            fileName = fileName.Substring(0, Math.Min(fileName.Length, 8));
            var auftragsSatz = new AuftragsSatz();
            // An entry needs at least L-1 characters and may be no longer than the truncated name.
            // This keeps both Substring calls below in range.
            foreach (var item in KennungListe.Where(x => x.DakotaVariante == GetSystemVerzeichnis.Variante.VarianteTyp && x.VerfahrensKennung.Length >= auftragsSatz.GetElementLength(AuftragsSatz.ElementTypes.VERFAHREN_KENNUNG) - 1 && fileName.Length >= x.VerfahrensKennung.Length))
            {
                // Only the first L-1 characters are compared, ignoring case. With L = 4, a name
                // starting "ABC" matches "ABCD" and "ABCE" alike.
                if (string.Equals(fileName.Substring(0, auftragsSatz.GetElementLength(AuftragsSatz.ElementTypes.VERFAHREN_KENNUNG) - 1),
                                  item.VerfahrensKennung.Substring(0, auftragsSatz.GetElementLength(AuftragsSatz.ElementTypes.VERFAHREN_KENNUNG) - 1),
                                  StringComparison.OrdinalIgnoreCase))
                {
                    res = true;
                    break;
                }
            }
            
            // Without either switch, a match is refused when the name had fewer than eight
            // characters, e.g. "ABC12" (length 5).
            if (res && !AlleDateiKennungenSindZugelassen && !verfahrensKennungenIgnorieren && fileName.Length != 8)
                return false;

            return res;
        }

        /// <summary>
        /// Ermittelt die zum Dateinamen passende Verfahrenskennung.
        /// </summary>
        /// <param name="dateiName">Der Dateiname aus dem die Verfahrenskennung ermittelt werden soll.</param>
        /// <returns>Die Verfahrenskennung oder ein leerer String wenn die Verfahrenskennung nicht ermittelt werden konnte.</returns>
        public string ErmittleVerfahrensKennung(string dateiName)
        {
            if (string.IsNullOrWhiteSpace(dateiName))
                return string.Empty;

            var auftragsSatz = new AuftragsSatz();
            var kennungLength = auftragsSatz.GetElementLength(AuftragsSatz.ElementTypes.VERFAHREN_KENNUNG);

            // Names shorter than L yield an empty string.
            if (dateiName.Length < kennungLength)
                return string.Empty;

            var fileName = dateiName.ToUpper(CultureInfo.InvariantCulture);

            // Unlike DateiKennungZulaessig, all L characters are compared. The first match in list
            // order wins.
            var res = KennungListe.FirstOrDefault(x =>
                x.DakotaVariante == GetSystemVerzeichnis.Variante.VarianteTyp &&
                x.VerfahrensKennung.Length >= kennungLength &&
                fileName.AsSpan(0, kennungLength).Equals(x.VerfahrensKennung.AsSpan(0, kennungLength), StringComparison.OrdinalIgnoreCase));

            if (res != null)
            {
                return res.VerfahrensKennung;
            }
            if (AlleDateiKennungenSindZugelassen)
            {
                // With the wildcard flag and no match, the uppercased first L characters become
                // the identifier: with L = 4, "abcd1234" gives "ABCD".
                return fileName.Substring(0, kennungLength);
            }
            return string.Empty;
        }

        /// <summary>
        /// The resolved path is stored and fully reparsed. Reading fails on an I/O error, or on an
        /// empty list unless all identifiers are allowed. A file holding only "*;*;*" therefore
        /// succeeds with no entries.
        /// </summary>
        public bool GetConfiguration(string datei, out string err)
        {
            if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Read, out var filePath, out err))
                return false;

            Konfigurationsdatei = filePath;

            KennungListe = LeseKennungen(out err);

            if (!err.IsEmpty())
                return false;

            if ((KennungListe == null || KennungListe.Count == 0) && !AlleDateiKennungenSindZugelassen)
            {
                err = $"Die Konfigurationsdatei \"{Konfigurationsdatei}\" enthält keine Kennungen!";
                return false;
            }

            return true;
        }

        #endregion Public

        #region Internal Protected Private

        protected override string GetDefaultConfigFileName()
        {
            return Path.Combine(SystemVerzeichnis, "Kennungen.txt");
        }

        /// <summary>
        /// Expects "identifier;pattern;variant"; lines with fewer than two fields are ignored.
        /// Variant "10" means AG, "30" means LE.
        /// </summary>
        private void AddKennung(string s, ref List<Kennung> kennungen)
        {
            if (string.IsNullOrWhiteSpace(s))
                return;
            
            // Fields are trimmed, so " ABC ; X ; 10 " gives "ABC", "X" and "10". Fields after the
            // third are ignored.
            var parts = s.Split(DakotaConstant.SemikolonSeparator, StringSplitOptions.None).Select(x => x.Trim()).ToArray();
            if (parts.Length < 2)
                return;

            // Entries start as Invalid, so a line with only two fields or an unknown variant code
            // is dropped by the check below.
            var kennung = new Kennung { VerfahrensKennung = parts[0], DateiMuster = parts[1], DakotaVariante = DakotaVariante.Invalid };

            var isGesamt = false;
            if (parts.Length >= 3)
            {
                var variante = parts[2];

                if (variante == "10")
                    kennung.DakotaVariante = DakotaVariante.AG;
                else if (variante == "30")
                    kennung.DakotaVariante = DakotaVariante.LE;
                else if (variante == "*")
                    isGesamt = true;
            }
            
            // The line "*;*;*" switches on AlleDateiKennungenSindZugelassen; it is then dropped
            // below because its variant stays Invalid.
            if (isGesamt && kennung.VerfahrensKennung == "*" &&
                kennung.DateiMuster == "*")
            {
                AlleDateiKennungenSindZugelassen = true;
            }

            if (string.IsNullOrWhiteSpace(kennung.VerfahrensKennung) || string.IsNullOrWhiteSpace(kennung.DateiMuster) ||
                kennung.DakotaVariante == DakotaVariante.Invalid)
            {
                return;
            }

            kennungen.Add(kennung);
        }

        /// <summary>
        /// On any exception this returns an empty list and a message, which GetConfiguration turns
        /// into a failure.
        /// </summary>
        private List<Kennung> LeseKennungen(out string err)
        {
            err = string.Empty;
            var list = new List<Kennung>();
            try
            {
                using (var sr = new StreamReader(Konfigurationsdatei))
                {
                    var s = sr.ReadToEnd();
                    // Empty entries are removed before the first entry is skipped. The header is
                    // therefore the first non-empty line.
                    var allLines = s.Split(DakotaConstant.CrNlSeparator, StringSplitOptions.RemoveEmptyEntries);

                    // Erste Zeile ist die Beschriftung, daher bei der zweiten Zeile starten
                    for (var i = 1; i < allLines.Length; i++)
                    {
                        AddKennung(allLines[i], ref list);
                    }

                    return list;
                }
            }
            catch (Exception e)
            {
                err = $"Die Konfigurationsdatei \"{Konfigurationsdatei}\" kann nicht gelesen werden! {e.Message}";
                return Enumerable.Empty<Kennung>().ToList();
            }
        }

        #endregion Internal Protected Private
    }
}
