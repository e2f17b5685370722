namespace Solratia.dakota
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Klasse für den DAKOTA-Auftragssatz
    /// </summary>
    public partial class AuftragsSatz
    {
        /// <summary>
        /// Festlegung der Satzlänge (348bytes)
        /// </summary>
        public static int Length
        {
            get { return 348; }
        }

        /// <summary>
        /// Id = 500000
        /// </summary>
        public string Identifikator
        {
            get { return this.GetElementValue(ElementTypes.IDENTIFIKATOR); }
            set { this.SetElement(ElementTypes.IDENTIFIKATOR, value); }
        }

        /// <summary>
        /// Versionsnummer (01)
        /// </summary>
        public string Version
        {
            get { return this.GetElementValue(ElementTypes.VERSION); }
            set { this.SetElement(ElementTypes.VERSION, value); }
        }

        /// <summary>
        /// Länge des Auftragssatzes = 348 bytes
        /// </summary>
        public string LaengeAuftrag
        {
            get { return this.GetElementValue(ElementTypes.LAENGE_AUFTRAG); }
            private set { this.SetElement(ElementTypes.LAENGE_AUFTRAG, value); }
        }

        /// <summary>
        /// Sequenz-Nr.
        /// </summary>
        public string SequenzNummer
        {
            get { return this.GetElementValue(ElementTypes.SEQUENZ_NR); }
            set { this.SetElement(ElementTypes.SEQUENZ_NR, value); }
        }

        /// <summary>
        /// Verfahren - Kennung
        /// </summary>
        public string VerfahrenKennung
        {
            get { return this.GetElementValue(ElementTypes.VERFAHREN_KENNUNG); }
            set { this.SetElement(ElementTypes.VERFAHREN_KENNUNG, value); }
        }

        /// <summary>
        /// Transfer - Nr.
        /// </summary>
        public string TransferNummer
        {
            get { return this.GetElementValue(ElementTypes.TRANSFER_NUMMER); }
            set { this.SetElement(ElementTypes.TRANSFER_NUMMER, value); }
        }

        /// <summary>
        /// Verfahren - Kennung - Spezifikation
        /// </summary>
        public string VerfahrenKennungSpezifikation
        {
            get { return this.GetElementValue(ElementTypes.VERFAHREN_KENNUNG_SPEZIFIKATION); }
            set { this.SetElement(ElementTypes.VERFAHREN_KENNUNG_SPEZIFIKATION, value); }
        }

        /// <summary>
        /// Absender-Eigner
        /// </summary>
        public string AbsenderEigner
        {
            get { return this.GetElementValue(ElementTypes.ABSENDER_EIGNER); }
            set { this.SetElement(ElementTypes.ABSENDER_EIGNER, value); }
        }

        /// <summary>
        /// Absender-physikalisch
        /// </summary>
        public string AbsenderPhysikalisch
        {
            get { return this.GetElementValue(ElementTypes.ABSENDER_PHYSIKALISCH); }
            set { this.SetElement(ElementTypes.ABSENDER_PHYSIKALISCH, value); }
        }

        /// <summary>
        /// Empfänger-Nutzer
        /// </summary>
        public string EmpfaengerNutzer
        {
            get { return this.GetElementValue(ElementTypes.EMPFAENGER_NUTZER); }
            set { this.SetElement(ElementTypes.EMPFAENGER_NUTZER, value); }
        }

        /// <summary>
        /// Empfänger - physikalisch
        /// </summary>
        public string EmpfaengerPhysikalisch
        {
            get { return this.GetElementValue(ElementTypes.EMPFAENGER_PHYSIKALISCH); }
            set { this.SetElement(ElementTypes.EMPFAENGER_PHYSIKALISCH, value); }
        }

        /// <summary>
        /// Fehler - Nr
        /// </summary>
        public string FehlerNummer
        {
            get { return this.GetElementValue(ElementTypes.FEHLER_NUMMER); }
            set { this.SetElement(ElementTypes.FEHLER_NUMMER, value); }
        }

        /// <summary>
        /// Fehler - Maßnahme
        /// </summary>
        public string FehlerMassnahme
        {
            get { return this.GetElementValue(ElementTypes.FEHLER_MASSNAHME); }
            set { this.SetElement(ElementTypes.FEHLER_MASSNAHME, value); }
        }

        /// <summary>
        /// Datei- Name
        /// </summary>
        public string Dateiname
        {
            get { return this.GetElementValue(ElementTypes.DATEINAME); }
            set { this.SetElement(ElementTypes.DATEINAME, value); }
        }

        /// <summary>
        /// Datum - Erstellung
        /// </summary>
        public string DatumErstellung
        {
            get { return this.GetElementValue(ElementTypes.DATUM_ERSTELLUNG); }
            set { this.SetElement(ElementTypes.DATUM_ERSTELLUNG, value); }
        }

        /// <summary>
        /// Datum - Übertragung gesendet
        /// </summary>
        public string DatumUebertragungGesendet
        {
            get { return this.GetElementValue(ElementTypes.DATUM_UEBERTRAGUNG_GESENDET); }
            set { this.SetElement(ElementTypes.DATUM_UEBERTRAGUNG_GESENDET, value); }
        }

        /// <summary>
        /// Datum - Übertragung empfangen - Start
        /// </summary>
        public string DatumUebertragungEmpfangenStart
        {
            get { return this.GetElementValue(ElementTypes.DATUM_UEBERTRAGUNG_EMPFANGEN_START); }
            set { this.SetElement(ElementTypes.DATUM_UEBERTRAGUNG_EMPFANGEN_START, value); }
        }

        /// <summary>
        /// Datum - Übertragung empfangen - Ende
        /// </summary>
        public string DatumUebertragungEmpfangenEnde
        {
            get { return this.GetElementValue(ElementTypes.DATUM_UEBERTRAGUNG_EMPFANGEN_ENDE); }
            set { this.SetElement(ElementTypes.DATUM_UEBERTRAGUNG_EMPFANGEN_ENDE, value); }
        }

        /// <summary>
        /// Datei - Version
        /// </summary>
        public string Dateiversion
        {
            get { return this.GetElementValue(ElementTypes.DATEIVERSION); }
            set { this.SetElement(ElementTypes.DATEIVERSION, value); }
        }

        /// <summary>
        /// Korrektur
        /// </summary>
        public string Korrektur
        {
            get { return this.GetElementValue(ElementTypes.KORREKTUR); }
            set { this.SetElement(ElementTypes.KORREKTUR, value); }
        }

        /// <summary>
        /// Dateigröße - Nutzdaten
        /// </summary>
        public string DateigroesseNutzdaten
        {
            get { return this.GetElementValue(ElementTypes.DATEIGROESSE_NUTZDATEN); }
            set { this.SetElement(ElementTypes.DATEIGROESSE_NUTZDATEN, value); }
        }

        /// <summary>
        /// Dateigröße - Übertragung
        /// </summary>
        public string DateigroesseUebertragung
        {
            get { return this.GetElementValue(ElementTypes.DATEIGROESSE_UEBERTRAGUNG); }
            set { this.SetElement(ElementTypes.DATEIGROESSE_UEBERTRAGUNG, value); }
        }

        /// <summary>
        /// Ziechensatz
        /// </summary>
        public string Zeichensatz
        {
            get { return this.GetElementValue(ElementTypes.ZEICHENSATZ); }
            set { this.SetElement(ElementTypes.ZEICHENSATZ, value); }
        }

        /// <summary>
        /// Komprimierung
        /// </summary>
        public string Komprimierung
        {
            get { return this.GetElementValue(ElementTypes.KOMPRIMIERUNG); }
            set { this.SetElement(ElementTypes.KOMPRIMIERUNG, value); }
        }

        /// <summary>
        /// Verschlüsselungsargt
        /// </summary>
        public string Verschluesselungsart
        {
            get { return this.GetElementValue(ElementTypes.VERSCHLUESSELUNGSART); }
            set { this.SetElement(ElementTypes.VERSCHLUESSELUNGSART, value); }
        }

        /// <summary>
        /// Elektronische Unterschrift
        /// </summary>
        public string ElektronischeUnterschrift
        {
            get { return this.GetElementValue(ElementTypes.ELEKTRONISCHE_UNTERSCHRIFT); }
            set { this.SetElement(ElementTypes.ELEKTRONISCHE_UNTERSCHRIFT, value); }
        }

        /// <summary>
        /// Satzformat
        /// </summary>
        public string Satzformat
        {
            get { return this.GetElementValue(ElementTypes.SATZFORMAT); }
            set { this.SetElement(ElementTypes.SATZFORMAT, value); }
        }

        /// <summary>
        /// Satzlänge
        /// </summary>
        public string Satzlaenge
        {
            get { return this.GetElementValue(ElementTypes.SATZLAENGE); }
            set { this.SetElement(ElementTypes.SATZLAENGE, value); }
        }

        /// <summary>
        /// Blocklänge
        /// </summary>
        public string Blocklaenge
        {
            get { return this.GetElementValue(ElementTypes.BLOCKLAENGE); }
            set { this.SetElement(ElementTypes.BLOCKLAENGE, value); }
        }

        /// <summary>
        /// Status
        /// </summary>
        public string Status
        {
            get { return this.GetElementValue(ElementTypes.STATUS); }
            set { this.SetElement(ElementTypes.STATUS, value); }
        }

        /// <summary>
        /// Wiederholung
        /// </summary>
        public string Wiederholung
        {
            get { return this.GetElementValue(ElementTypes.WIEDERHOLUNG); }
            set { this.SetElement(ElementTypes.WIEDERHOLUNG, value); }
        }

        /// <summary>
        /// Übertragungsweg
        /// </summary>
        public string Uebertragungsweg
        {
            get { return this.GetElementValue(ElementTypes.UEBERTRAGUNGSWEG); }
            set { this.SetElement(ElementTypes.UEBERTRAGUNGSWEG, value); }
        }

        /// <summary>
        /// Verzögerter Versand
        /// </summary>
        public string VerzoegerterVersand
        {
            get { return this.GetElementValue(ElementTypes.VERZOEGERTER_VERSAND); }
            set { this.SetElement(ElementTypes.VERZOEGERTER_VERSAND, value); }
        }

        /// <summary>
        /// Info - und Fehlerfelder
        /// </summary>
        public string InfoUndFehlerfelder
        {
            get { return this.GetElementValue(ElementTypes.INFO_UND_FEHLERFELDER); }
            set { this.SetElement(ElementTypes.INFO_UND_FEHLERFELDER, value); }
        }

        /// <summary>
        /// Variables Info - Feld
        /// </summary>
        public string VariablesInfoFeld
        {
            get { return this.GetElementValue(ElementTypes.VARIABLES_INFO_FELD); }
            set { this.SetElement(ElementTypes.VARIABLES_INFO_FELD, value); }
        }

        /// <summary>
        /// Dateiname physikalisch/Mailadresse .. 
        /// </summary>
        public string DateinamePhysikalischOderEmail
        {
            get { return this.GetElementValue(ElementTypes.DATEINAME_PHYSIKALISCH_ODER_EMAIL); }
            set { this.SetElement(ElementTypes.DATEINAME_PHYSIKALISCH_ODER_EMAIL, value); }
        }

        /// <summary>
        /// Datei .. Bezeichnung
        /// </summary>
        public string DateiBezeichnung
        {
            get { return this.GetElementValue(ElementTypes.DATEI_BEZEICHNUNG); }
            set { this.SetElement(ElementTypes.DATEI_BEZEICHNUNG, value); }
        }

        /// <summary>
        /// Liste der möglichen Elemente
        /// </summary>
        readonly ArrayList elements = new ArrayList();


        /// <summary>
        /// Konstruktor
        /// </summary>
        public AuftragsSatz()
        {
            //--- Fill element list -----------------------------------
            this.elements.Add(new Element { ElementType = ElementTypes.IDENTIFIKATOR, ElementLength = 6, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.VERSION, ElementLength = 2, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.LAENGE_AUFTRAG, ElementLength = 8, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.SEQUENZ_NR, ElementLength = 3, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.VERFAHREN_KENNUNG, ElementLength = 5, DataType = DataTypes.Alphanumeric });
            this.elements.Add(new Element { ElementType = ElementTypes.TRANSFER_NUMMER, ElementLength = 3, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.VERFAHREN_KENNUNG_SPEZIFIKATION, ElementLength = 5, DataType = DataTypes.Alphanumeric });
            this.elements.Add(new Element { ElementType = ElementTypes.ABSENDER_EIGNER, ElementLength = 15, DataType = DataTypes.Alphanumeric });
            this.elements.Add(new Element { ElementType = ElementTypes.ABSENDER_PHYSIKALISCH, ElementLength = 15, DataType = DataTypes.Alphanumeric });
            this.elements.Add(new Element { ElementType = ElementTypes.EMPFAENGER_NUTZER, ElementLength = 15, DataType = DataTypes.Alphanumeric });
            this.elements.Add(new Element { ElementType = ElementTypes.EMPFAENGER_PHYSIKALISCH, ElementLength = 15, DataType = DataTypes.Alphanumeric });
            this.elements.Add(new Element { ElementType = ElementTypes.FEHLER_NUMMER, ElementLength = 6, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.FEHLER_MASSNAHME, ElementLength = 6, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.DATEINAME, ElementLength = 11, DataType = DataTypes.Alphanumeric });
            this.elements.Add(new Element { ElementType = ElementTypes.DATUM_ERSTELLUNG, ElementLength = 14, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.DATUM_UEBERTRAGUNG_GESENDET, ElementLength = 14, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.DATUM_UEBERTRAGUNG_EMPFANGEN_START, ElementLength = 14, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.DATUM_UEBERTRAGUNG_EMPFANGEN_ENDE, ElementLength = 14, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.DATEIVERSION, ElementLength = 6, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.KORREKTUR, ElementLength = 1, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.DATEIGROESSE_NUTZDATEN, ElementLength = 12, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.DATEIGROESSE_UEBERTRAGUNG, ElementLength = 12, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.ZEICHENSATZ, ElementLength = 2, DataType = DataTypes.Alphanumeric });
            this.elements.Add(new Element { ElementType = ElementTypes.KOMPRIMIERUNG, ElementLength = 2, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.VERSCHLUESSELUNGSART, ElementLength = 2, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.ELEKTRONISCHE_UNTERSCHRIFT, ElementLength = 2 });
            this.elements.Add(new Element { ElementType = ElementTypes.SATZFORMAT, ElementLength = 3, DataType = DataTypes.Alphanumeric });
            this.elements.Add(new Element { ElementType = ElementTypes.SATZLAENGE, ElementLength = 5, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.BLOCKLAENGE, ElementLength = 8, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.STATUS, ElementLength = 1, DataType = DataTypes.Alphanumeric });
            this.elements.Add(new Element { ElementType = ElementTypes.WIEDERHOLUNG, ElementLength = 2, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.UEBERTRAGUNGSWEG, ElementLength = 1, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.VERZOEGERTER_VERSAND, ElementLength = 10, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.INFO_UND_FEHLERFELDER, ElementLength = 6, DataType = DataTypes.Numeric });
            this.elements.Add(new Element { ElementType = ElementTypes.VARIABLES_INFO_FELD, ElementLength = 28, DataType = DataTypes.Alphanumeric });
            this.elements.Add(new Element { ElementType = ElementTypes.DATEINAME_PHYSIKALISCH_ODER_EMAIL, ElementLength = 44, DataType = DataTypes.Alphanumeric });
            this.elements.Add(new Element { ElementType = ElementTypes.DATEI_BEZEICHNUNG, ElementLength = 30, DataType = DataTypes.Alphanumeric });

            this.Identifikator = "500000";
            this.Version = "01";
            this.LaengeAuftrag = AuftragsSatz.Length.ToString(CultureInfo.InvariantCulture);
            this.SequenzNummer = string.Empty;
            this.VerfahrenKennung = string.Empty;
            this.TransferNummer = string.Empty;
            this.VerfahrenKennungSpezifikation = string.Empty;
            this.AbsenderEigner = string.Empty;
            this.AbsenderPhysikalisch = string.Empty;
            this.EmpfaengerNutzer = string.Empty;
            this.EmpfaengerPhysikalisch = string.Empty;
            this.FehlerNummer = string.Empty;
            this.FehlerMassnahme = string.Empty;
            this.Dateiname = string.Empty;
            this.DatumErstellung = string.Empty;
            this.DatumUebertragungGesendet = string.Empty;
            this.DatumUebertragungEmpfangenStart = string.Empty;
            this.DatumUebertragungEmpfangenEnde = string.Empty;
            this.Dateiversion = string.Empty;
            this.Korrektur = string.Empty;
            this.DateigroesseNutzdaten = string.Empty;
            this.DateigroesseUebertragung = string.Empty;
            this.Zeichensatz = "I8";
            this.Komprimierung = string.Empty;
            this.Verschluesselungsart = string.Empty;
            this.ElektronischeUnterschrift = string.Empty;
            this.Satzformat = string.Empty;
            this.Satzlaenge = string.Empty;
            this.Blocklaenge = string.Empty;
            this.Status = "0";
            this.Wiederholung = string.Empty;
            this.Uebertragungsweg = "0";
            this.VerzoegerterVersand = string.Empty;
            this.InfoUndFehlerfelder = string.Empty;
            this.VariablesInfoFeld = string.Empty;
            this.DateinamePhysikalischOderEmail = string.Empty;
            this.DateiBezeichnung = string.Empty;
        }


        /// <summary>
        /// Setzt einen Wert für ein bestimmtes Element
        /// </summary>
        /// <param name="elementType">Der Typ des zu setzenden Elements</param>
        /// <param name="value">Der zu setzende Wert für das Element</param>
        private void SetElement(ElementTypes elementType, string value)
        {
            foreach (Element item in this.elements)
            {
                if (item.ElementType == elementType)
                {
                    string newValue = string.IsNullOrWhiteSpace(value) ? string.Empty : value;

                    if (newValue.Length > item.ElementLength)
                    {
                        throw new ArgumentException(string.Format(DakotaConstant.FormatProvider, "Die Länge des Elements \"{0}\" darf die Länge von {1} nicht überschreiten.", item.ElementType, item.ElementLength));
                    }

                    if (item.DataType == DataTypes.Alphanumeric)
                    {
                        item.elementValue = newValue.PadRight(item.ElementLength, ' ');
                    }
                    else
                    {
                        item.elementValue = newValue.PadLeft(item.ElementLength, '0');
                    }

                    return;
                }
            }

            throw new ArgumentException(string.Format(DakotaConstant.FormatProvider, "Das Auftragssatzelement \"{0}\" ist unbekannt", elementType));
        }


        /// <summary>
        /// Bestimmt das Element welches zu dem übergebenen Typ gehört
        /// </summary>
        /// <param name="elementType">Der Typ des zu bestimmenden Elements</param>
        private Element GetElement(ElementTypes elementType)
        {
            foreach (Element item in this.elements)
            {
                if (item.ElementType == elementType)
                {
                    try
                    {
                        return item;
                    }
                    catch
                    {
                        throw new ArgumentException(string.Format(DakotaConstant.FormatProvider, "Das Auftragssatzelement \"{0}\" ist unbekannt", elementType));
                    }
                }
            }

            throw new ArgumentException(string.Format(DakotaConstant.FormatProvider, "Das Auftragssatzelement \"{0}\" ist unbekannt", elementType));
        }


        /// <summary>
        /// Bestimmen den Wert eines bestimmten Elements
        /// </summary>
        /// <param name="elementType">Der Typ des zu bestimmenden Elements</param>
        /// <returns>Den Wert des Elements</returns>
        private string GetElementValue(ElementTypes elementType)
        {
            return this.GetElement(elementType).elementValue;
        }


        /// <summary>
        /// Liefert die Länge des Elements aus der internen Elementliste
        /// </summary>
        /// <param name="elementType">Der Typ des Elements</param>
        public int GetElementLength(ElementTypes elementType)
        {
            return this.GetElement(elementType).ElementLength;
        }


        /// <summary>
        /// Gibt den Auftragssatz als einzelnen Ausgabestring zurück
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder returnString = new StringBuilder(string.Empty);

            foreach (Element item in this.elements)
            {
                if (item.DataType == DataTypes.Alphanumeric)
                {
                    returnString.Append(this.GetElementValue(item.ElementType).PadRight(item.ElementLength, ' '));
                }
                else
                {
                    returnString.Append(this.GetElementValue(item.ElementType).PadLeft(item.ElementLength, '0'));

                }
            }

            return returnString.ToString();
        }


        /// <summary>
        /// Setzt den Auftragssatz anhand eines char-Buffers (Länge=348)
        /// </summary>
        /// <param name="buffer">Der Auftragssatz als char-Buffer</param>
        public void SetAuftragssatz(char[] buffer)
        {
            if (buffer == null)
            {
                return;
            }

            string stringBuffer = new string(buffer);
            int position = 0;

            foreach (Element item in this.elements)
            {
                this.SetElement(item.ElementType, stringBuffer.Substring(position, item.ElementLength));
                position += item.ElementLength;
            }
        }


        /// <summary>
        /// Auftragssatzdatei lesen
        /// </summary>
        /// <param name="path">Der vollständige Pfad der Auftragssatzdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>False wenn Fehler beim Lesen aufgetreten ist.</returns>
        public bool Read(string path, out string err)
        {
            err = string.Empty;

            if (File.Exists(path))
            {
                FileStream fileStream = null;

                try
                {
                    char[] buffer = new char[AuftragsSatz.Length];

                    fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);

                    using (StreamReader sr = new StreamReader(fileStream, DakotaConstant.StandardEncoding))
                    {
                        sr.ReadBlock(buffer, 0, AuftragsSatz.Length);
                        this.SetAuftragssatz(buffer);
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Auftragssatzdatei \"{0}\" kann nicht gelesen werden! {1}", path, ex.Message);
                    return false;
                }
                finally
                {
                    fileStream?.Dispose();
                }
            }
            else
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Auftragssatzdatei \"{0}\" existiert nicht!", path);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Auftragssatzdatei speichern
        /// </summary>
        /// <param name="path">Der vollständige Pfad der Auftragssatzdatei</param>
        /// <param name="auftragsSatz">Das Auftragssatz-Objekt der zu speichernden Auftragssatzdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>False wenn Fehler beim Schreiben auftritt.</returns>
        public bool Write(string path, AuftragsSatz auftragsSatz, out string err)
        {
            err = string.Empty;
            FileStream fileStream = null;

            try
            {
                fileStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
                using (StreamWriter sw = new StreamWriter(fileStream, DakotaConstant.StandardEncoding))
                {
                    sw.Write(auftragsSatz.ToString());
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die  Auftragssatzdatei \"{0}\" kann nicht gespeichert werden! {1}", path, ex.Message);
                return false;
            }
            finally
            {
                fileStream?.Dispose();
            }

            return true;
        }
    }
}
