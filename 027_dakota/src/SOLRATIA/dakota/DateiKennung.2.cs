using System.Collections.Generic;
using System.Globalization;

// ReSharper disable once CheckNamespace
namespace SOLRATIA.dakota
{
    /// <summary>
    /// Klasse zum Laden der Datei Kennungen.
    /// </summary>
    public class DateiKennung
    {

    #region Properties

        /// <summary>
        /// Path of the file the identifiers were loaded from.
        /// </summary>
        public string Kennungsdatei { get; set; }

        public bool AlleDateiKennungenSindZugelassen { get; set; }

        /// <summary>
        /// Must not be null: both methods iterate it with no null check.
        /// </summary>
        public List<Kennung> Kennungen { get; set; }
    #endregion Properties

        /// <summary>
        /// Prüft, ob der übergebene Dateiname als Datei-Kennung zulässig ist.
        /// </summary>
        /// <param name="dateiName"></param>
        /// <param name="verfahrensKennungenIgnorieren">Wenn true, werden die Verfahrenskennungen nicht ausgewertet (ignoriert).</param>
        /// <returns>True, wenn die Nutzdaten gesendet werden dürfen, sonst False.</returns>
        public bool DateiKennungZulaessig(string dateiName, bool verfahrensKennungenIgnorieren)
        {
            // The result starts out true when all identifiers are allowed or when procedure
            // identifiers are ignored, so the pattern loop can only turn it true, never false.
            bool dateiKennungZulaessig = AlleDateiKennungenSindZugelassen || verfahrensKennungenIgnorieren;

            if (string.IsNullOrEmpty(dateiName))
            {
                return false;
            }

            // Großschreibung erforderlich für weitere Prüfung
            dateiName = dateiName.ToUpper(CultureInfo.InvariantCulture);

            foreach (Kennung dateiKennung in Kennungen)
            {
                // Die Länge der Kennung (Abschnitt Datei-Kennung, die in den Anwenderdaten, bzw. in der Kommunikationsverwaltung hinterlegt ist) muss mindestens so groß sein
                // wie das Muster (Dateiname muss größer sein / länger sein als der Kennungswert, falls das Muster ein "." (also andere Länge) hat, wird danach aber auch geprüft
                if (dateiName.Length >= dateiKennung.DateiMuster.Length)
                {
                    bool zulaessig = true;

                    // Pattern syntax: 'A' means one letter A-Z, 'N' means one digit, and any other
                    // character has to match literally. A name longer than the pattern matches on
                    // its prefix alone.
                    for (int i = 0; (i < dateiKennung.DateiMuster.Length) && zulaessig; i++)
                    {
                        switch (dateiKennung.DateiMuster[i])
                        {
                            case 'A':
                            {
                                if (!(dateiName[i] >= 'A' && dateiName[i] <= 'Z'))
                                {
                                    // Kein Buchstabe
                                    zulaessig = false;
                                }
                                break;
                            }
                            case 'N':
                            {
                                // Stelle darf nur eine Ziffer enthalten
                                if (!(dateiName[i] >= '0' && dateiName[i] <= '9'))
                                {
                                    zulaessig = false;
                                }
                                break;
                            }
                            default:
                            {
                                if (dateiName[i] != dateiKennung.DateiMuster[i])
                                {
                                    zulaessig = false;
                                }
                                break;
                            }
                        }
                    }

                    if (zulaessig)
                    {
                        // der Rest ist die Whitelist-Prüfung
                        int indexA = dateiKennung.DateiMuster.IndexOf("A", System.StringComparison.OrdinalIgnoreCase);
                        if (indexA >= 0)
                        {
                            indexA = dateiKennung.DateiMuster.IndexOf("N", System.StringComparison.OrdinalIgnoreCase);
                        }
                        // Substring throws when VerfahrensKennung is shorter than indexA.
                        if ((indexA >= 0) && (string.Compare(dateiName.Substring(0, indexA), dateiKennung.VerfahrensKennung.Substring(0, indexA), System.StringComparison.OrdinalIgnoreCase) == 0))
                        {
                            // Datei-Kennung enthält die Verfahrenskennung aus dem Kommunikations-Plan
                            dateiKennungZulaessig = true;

                            // Gefundene Datei-Kennung ist als VerfahrensKennung ausgewiesen
                            break;
                        }

                    }

                }
            }

            // The length check applies only in strict mode, that is when neither flag is set; a
            // name that matches but is not exactly 8 characters is rejected.
            if (dateiKennungZulaessig && !AlleDateiKennungenSindZugelassen && !verfahrensKennungenIgnorieren)
            {
                // Nur Dateinamen mit der Länge 8 zulassen.
                if (dateiName.Length != 8)
                {
                    dateiKennungZulaessig = false;
                }
            }

            return dateiKennungZulaessig;
        }

        /// <summary>
        /// Ermittelt aus der Liste der Dateikennungen die Verfahrenskennung, die zur übergebenen Datei passt.
        /// </summary>
        /// <param name="dateiName">Datei, deren Verfahrenskennung ermittelt werden soll.</param>
        /// <returns>Verfahrenskennung.</returns>
        public string ErmittleVerfahrensKennung(string dateiName)
        {
            string verfahrensKennung = string.Empty;

            if (string.IsNullOrEmpty(dateiName))
            {
                // Verfahrenskennung ist leer, alles so lassen
                return verfahrensKennung;
            }

            bool dateiKennungZulaessig = AlleDateiKennungenSindZugelassen;

            // Großschreibung erforderlich für weitere Prüfung
            dateiName = dateiName.ToUpper(CultureInfo.InvariantCulture);

            foreach (Kennung dateiKennung in Kennungen)
            {
                if (dateiName.Length >= dateiKennung.DateiMuster.Length)
                {
                    bool zulaessig = true;
                    for (int i = 0; (i < dateiKennung.DateiMuster.Length) && zulaessig; i++)
                    {
                        // Wenn keine Übereinstimmung gefunden wird, ist die Datei-Kennung nicht zugelassen
                        switch (dateiKennung.DateiMuster[i])
                        {
                            case 'A':
                            {
                                // Stelle muss ein Buchstabe sein
                                if (!(dateiName[i] >= 'A' && dateiName[i] <= 'Z'))
                                {
                                    zulaessig = false;
                                }
                                break;
                            }
                            case 'N':
                            {
                                // Stelle darf nur eine Ziffer enthalten
                                if (!(dateiName[i] >= '0' && dateiName[i] <= '9'))
                                {
                                    zulaessig = false;
                                }
                                break;
                            }
                            default:
                            {
                                if (dateiName[i] != dateiKennung.DateiMuster[i])
                                {
                                    zulaessig = false;
                                }
                                break;
                            }
                        }

                    }

                    if (zulaessig)
                    {
                        var indexA = dateiKennung.DateiMuster.IndexOf("A", System.StringComparison.OrdinalIgnoreCase);
                        if (indexA >= 0)
                        {
                            indexA = dateiKennung.DateiMuster.IndexOf("N", System.StringComparison.OrdinalIgnoreCase);
                        }
                        if ((indexA >= 0) && (string.Compare(dateiName.Substring(0, indexA), dateiKennung.VerfahrensKennung.Substring(0, indexA), System.StringComparison.OrdinalIgnoreCase) == 0))
                        {
                            verfahrensKennung = dateiKennung.VerfahrensKennung;
                            dateiKennungZulaessig = true;

                            // Gefundene Dateien-Kennung ist als VerfahrensKennung ausgewiesen
                            break;
                        }

                    }

                }
            }

            // When all identifiers are allowed and a name matches no entry, this fallback takes
            // the first five characters of the name as the procedure identifier.
            if (dateiKennungZulaessig && AlleDateiKennungenSindZugelassen && verfahrensKennung.Length == 0
                && dateiName.Length >= 5)
            {
                // Die ersten 5 Stellen des Dateinamens sind als Verfahrenskennung anzusehen.
                verfahrensKennung = dateiName.Substring(0, 5).ToUpper(CultureInfo.InvariantCulture);
            }

            return verfahrensKennung;
        }
    }
}
