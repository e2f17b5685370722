/*
 * Decides whether a file name belongs to a configured procedure identifier (Verfahrenskennung) and
 * extracts that identifier. It filters Kennungen by DakotaVariante and compares a prefix of the
 * upper-cased name with a prefix of each entry. The prefix width comes from the VERFAHREN_KENNUNG
 * element length of AuftragsSatz. Kennungen must be set before either method is called.
 */
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SOLRATIA.dakota.Konfiguration
{
    public class DateiKennung
    {
        public string Kennungsdatei { get; set; }
        public bool AlleDateiKennungenSindZugelassen { get; set; }
        public List<Kennung> Kennungen { get; set; }

        public bool DateiKennungZulaessig(string dateiName, bool verfahrensKennungenIgnorieren, DakotaVariante dakotaVariante)
        {
            // Either flag makes the name acceptable even when no entry matches; the loop below can
            // only turn this to true, never back to false.
            var dateiKennungZulaessig = AlleDateiKennungenSindZugelassen | verfahrensKennungenIgnorieren;

            if (string.IsNullOrWhiteSpace(dateiName))
            {
                return false;
            }

            if (dateiName.EndsWith(".SICH", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var auftragsSatz = new AuftragsSatz();

            var fileName = dateiName.ToUpper(CultureInfo.InvariantCulture);
            // At most the first 8 characters are checked, so a longer name is cut to 8 and a
            // shorter one keeps its length.
            fileName = fileName.Substring(0, Math.Min(fileName.Length, 8));

            // Entries shorter than the element length minus one are skipped, and so is any entry
            // longer than the cut name, so the Substring calls below never run past either string.
            var kennungen = Kennungen.Where(x => x.DakotaVariante == dakotaVariante 
                                                 && x.VerfahrensKennung.Length >= auftragsSatz.GetElementLength(AuftragsSatz.ElementTypes.VERFAHREN_KENNUNG) - 1 // -1, da die letzte Stelle kann eine Ziffer sein kann 
                                                 && fileName.Length >= x.VerfahrensKennung.Length);

            foreach (var kennungsEintrag in kennungen)
            {
                // With an element length of n, only the first n-1 characters are compared,
                // ignoring case.
                if (string.Equals(fileName.Substring(0, auftragsSatz.GetElementLength(AuftragsSatz.ElementTypes.VERFAHREN_KENNUNG) - 1)
                                                , kennungsEintrag.VerfahrensKennung.Substring(0, auftragsSatz.GetElementLength(AuftragsSatz.ElementTypes.VERFAHREN_KENNUNG) - 1), StringComparison.OrdinalIgnoreCase))
                {
                    dateiKennungZulaessig = true;
                    break;
                }
            }

            // Without either flag, a matching name must be exactly 8 characters long after the
            // cut; a 6-character name with a matching prefix is rejected.
            if (dateiKennungZulaessig && !AlleDateiKennungenSindZugelassen && !verfahrensKennungenIgnorieren && fileName.Length != 8)
            {
                return false;
            }

            return dateiKennungZulaessig;
        }

        /// <summary>
        /// Returns the matching configured identifier; only when all identifiers are allowed and
        /// none matches does it fall back to the name's own first characters.
        /// </summary>
        public string ErmittleVerfahrensKennung(string dateiName, DakotaVariante dakotaVariante)
        {
            if (string.IsNullOrWhiteSpace(dateiName))
            {
                return string.Empty;
            }

            var kennung = string.Empty;
            var istZulaessig = AlleDateiKennungenSindZugelassen;

            var auftragsSatz = new AuftragsSatz();

            var fileName = dateiName.ToUpper(CultureInfo.InvariantCulture);
            var kennungLength = auftragsSatz.GetElementLength(AuftragsSatz.ElementTypes.VERFAHREN_KENNUNG);

            // Unlike the check above, the full element length is compared, and the name is not cut
            // to 8 characters.
            var kennungen = Kennungen.Where(x => x.DakotaVariante == dakotaVariante
                                                 && x.VerfahrensKennung.Length >= kennungLength
                                                 && fileName.Length >= x.VerfahrensKennung.Length);

            foreach (var k in kennungen)
            {

                var kennungStimmt = string.Equals(fileName.Substring(0, kennungLength), k.VerfahrensKennung.Substring(0, kennungLength), StringComparison.OrdinalIgnoreCase);

                if (kennungStimmt)
                {
                    istZulaessig = true;
                    kennung = k.VerfahrensKennung;
                    break;
                }
            }

            if (istZulaessig && !AlleDateiKennungenSindZugelassen)
            {
                if (!string.IsNullOrWhiteSpace(kennung))
                {
                    return kennung;
                }
            }
            else if(AlleDateiKennungenSindZugelassen)
            {
                if (!string.IsNullOrWhiteSpace(kennung))
                {
                    return kennung; 
                }
            }
            else
            {
                // No flag is set and no entry matched, so kennung is still empty here.
                return kennung;
            }

            // Reached only with AlleDateiKennungenSindZugelassen and no match; a name shorter than
            // the element length yields an empty string.
            if (fileName.Length >= kennungLength)
            {
                kennung = fileName.Substring(0, kennungLength).ToUpper(CultureInfo.InvariantCulture);
            }

            return kennung;
        }
    }
}
