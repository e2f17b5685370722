/*
 * Holds one fixed-width order record of 348 characters, split into 37 fields whose order, width
 * and padding rule come from the element list built in the constructor. Every public property
 * reads or writes one field through SetElement, which pads the value to its width at once, so the
 * record always consists of full-width fields. SetAuftragssatz slices a character buffer into the
 * fields in list order, and Read fills that buffer from a file. ToString joins the fields back in
 * the same order, and Write saves that text to a file using the same encoding constant as Read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.Datentypen;
/// <summary>
///     Auftragssatz
/// </summary>
/// <remarks>Auftragsdaten bezüglich einer elektronischen Nachricht evtl. zusätzlicher Dateien</remarks>
public class AuftragsSatz
{
    /// <summary>
    /// One value per field of the record. None has no entry in the element list, so passing it to
    /// any lookup throws ArgumentException. A field's position comes from the order of the list in
    /// the constructor, not from these enum values.
    /// </summary>
    public enum ElementTypes
    {
        None,
        IDENTIFIKATOR,
        VERSION,
        LAENGE_AUFTRAG,
        SEQUENZ_NR,
        VERFAHREN_KENNUNG,
        TRANSFER_NUMMER,
        VERFAHREN_KENNUNG_SPEZIFIKATION,
        ABSENDER_EIGNER,
        ABSENDER_PHYSIKALISCH,
        EMPFAENGER_NUTZER,
        EMPFAENGER_PHYSIKALISCH,
        FEHLER_NUMMER,
        FEHLER_MASSNAHME,
        DATEINAME,
        DATUM_ERSTELLUNG,
        DATUM_UEBERTRAGUNG_GESENDET,
        DATUM_UEBERTRAGUNG_EMPFANGEN_START,
        DATUM_UEBERTRAGUNG_EMPFANGEN_ENDE,
        DATEIVERSION,
        KORREKTUR,
        DATEIGROESSE_NUTZDATEN,
        DATEIGROESSE_UEBERTRAGUNG,
        ZEICHENSATZ,
        KOMPRIMIERUNG,
        VERSCHLUESSELUNGSART,
        ELEKTRONISCHE_UNTERSCHRIFT,
        SATZFORMAT,
        SATZLAENGE,
        BLOCKLAENGE,
        STATUS,
        WIEDERHOLUNG,
        UEBERTRAGUNGSWEG,
        VERZOEGERTER_VERSAND,
        INFO_UND_FEHLERFELDER,
        VARIABLES_INFO_FELD,
        DATEINAME_PHYSIKALISCH_ODER_EMAIL,
        DATEI_BEZEICHNUNG
    }

    /// <summary>
    /// Chooses the padding rule: Alphanumeric fields are padded on the right with spaces, and all
    /// others (Numeric and None) on the left with '0'.
    /// </summary>
    private enum DataTypes
    {
        None,
        Numeric,
        Alphanumeric
    }

    /// <summary>
    /// Ordered field table whose order is the character layout of the record. Each lookup scans it
    /// linearly by ElementType.
    /// </summary>
    private readonly List<Element> elements = new();

    /// <summary>
    /// One field of the record. Once SetElement has run, elementValue always holds the padded,
    /// full-width text.
    /// </summary>
    private class Element
    {
        internal string elementValue = string.Empty;
        public DataTypes DataType { get; set; }
        public int ElementLength { get; set; }
        public ElementTypes ElementType { get; set; }
    }

    public AuftragsSatz()
    {
        // The elements must be added before any property is set below, because each setter looks
        // its field up in this list and throws if it is missing. Offsets follow from the running
        // sum of widths, e.g. IDENTIFIKATOR 0–5, VERSION 6–7, LAENGE_AUFTRAG 8–15, SEQUENZ_NR
        // 16–18.
        elements.Add(new Element { ElementType = ElementTypes.IDENTIFIKATOR, ElementLength = 6, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.VERSION, ElementLength = 2, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.LAENGE_AUFTRAG, ElementLength = 8, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.SEQUENZ_NR, ElementLength = 3, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.VERFAHREN_KENNUNG, ElementLength = 5, DataType = DataTypes.Alphanumeric });
        elements.Add(new Element { ElementType = ElementTypes.TRANSFER_NUMMER, ElementLength = 3, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.VERFAHREN_KENNUNG_SPEZIFIKATION, ElementLength = 5, DataType = DataTypes.Alphanumeric });
        elements.Add(new Element { ElementType = ElementTypes.ABSENDER_EIGNER, ElementLength = 15, DataType = DataTypes.Alphanumeric });
        elements.Add(new Element { ElementType = ElementTypes.ABSENDER_PHYSIKALISCH, ElementLength = 15, DataType = DataTypes.Alphanumeric });
        elements.Add(new Element { ElementType = ElementTypes.EMPFAENGER_NUTZER, ElementLength = 15, DataType = DataTypes.Alphanumeric });
        elements.Add(new Element { ElementType = ElementTypes.EMPFAENGER_PHYSIKALISCH, ElementLength = 15, DataType = DataTypes.Alphanumeric });
        elements.Add(new Element { ElementType = ElementTypes.FEHLER_NUMMER, ElementLength = 6, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.FEHLER_MASSNAHME, ElementLength = 6, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.DATEINAME, ElementLength = 11, DataType = DataTypes.Alphanumeric });
        elements.Add(new Element { ElementType = ElementTypes.DATUM_ERSTELLUNG, ElementLength = 14, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.DATUM_UEBERTRAGUNG_GESENDET, ElementLength = 14, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.DATUM_UEBERTRAGUNG_EMPFANGEN_START, ElementLength = 14, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.DATUM_UEBERTRAGUNG_EMPFANGEN_ENDE, ElementLength = 14, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.DATEIVERSION, ElementLength = 6, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.KORREKTUR, ElementLength = 1, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.DATEIGROESSE_NUTZDATEN, ElementLength = 12, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.DATEIGROESSE_UEBERTRAGUNG, ElementLength = 12, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.ZEICHENSATZ, ElementLength = 2, DataType = DataTypes.Alphanumeric });
        elements.Add(new Element { ElementType = ElementTypes.KOMPRIMIERUNG, ElementLength = 2, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.VERSCHLUESSELUNGSART, ElementLength = 2, DataType = DataTypes.Numeric });
        // No DataType is given here, so it stays None and the field is padded on the left with '0'
        // like a numeric one; an empty value becomes "00".
        elements.Add(new Element { ElementType = ElementTypes.ELEKTRONISCHE_UNTERSCHRIFT, ElementLength = 2 });
        elements.Add(new Element { ElementType = ElementTypes.SATZFORMAT, ElementLength = 3, DataType = DataTypes.Alphanumeric });
        elements.Add(new Element { ElementType = ElementTypes.SATZLAENGE, ElementLength = 5, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.BLOCKLAENGE, ElementLength = 8, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.STATUS, ElementLength = 1, DataType = DataTypes.Alphanumeric });
        elements.Add(new Element { ElementType = ElementTypes.WIEDERHOLUNG, ElementLength = 2, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.UEBERTRAGUNGSWEG, ElementLength = 1, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.VERZOEGERTER_VERSAND, ElementLength = 10, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.INFO_UND_FEHLERFELDER, ElementLength = 6, DataType = DataTypes.Numeric });
        elements.Add(new Element { ElementType = ElementTypes.VARIABLES_INFO_FELD, ElementLength = 28, DataType = DataTypes.Alphanumeric });
        elements.Add(new Element { ElementType = ElementTypes.DATEINAME_PHYSIKALISCH_ODER_EMAIL, ElementLength = 44, DataType = DataTypes.Alphanumeric });
        elements.Add(new Element { ElementType = ElementTypes.DATEI_BEZEICHNUNG, ElementLength = 30, DataType = DataTypes.Alphanumeric });

        // Setting every field fills each slot. Empty numeric fields become runs of '0'
        // (FehlerNummer gives "000000") and empty alphanumeric fields become spaces, so ToString
        // yields 348 characters even if callers set nothing more.
        Identifikator = "500000";
        Version = "01";
        // Stores the record length as text, so after left padding to eight digits the field reads
        // "00000348".
        LaengeAuftrag = Length.ToString(CultureInfo.InvariantCulture);
        SequenzNummer = string.Empty;
        VerfahrenKennung = string.Empty;
        TransferNummer = string.Empty;
        VerfahrenKennungSpezifikation = string.Empty;
        AbsenderEigner = string.Empty;
        AbsenderPhysikalisch = string.Empty;
        EmpfaengerNutzer = string.Empty;
        EmpfaengerPhysikalisch = string.Empty;
        FehlerNummer = string.Empty;
        FehlerMassnahme = string.Empty;
        Dateiname = string.Empty;
        DatumErstellung = string.Empty;
        DatumUebertragungGesendet = string.Empty;
        DatumUebertragungEmpfangenStart = string.Empty;
        DatumUebertragungEmpfangenEnde = string.Empty;
        Dateiversion = string.Empty;
        Korrektur = string.Empty;
        DateigroesseNutzdaten = string.Empty;
        DateigroesseUebertragung = string.Empty;
        Zeichensatz = "I8";
        Komprimierung = string.Empty;
        Verschluesselungsart = string.Empty;
        ElektronischeUnterschrift = string.Empty;
        Satzformat = string.Empty;
        Satzlaenge = string.Empty;
        Blocklaenge = string.Empty;
        Status = "0";
        Wiederholung = string.Empty;
        Uebertragungsweg = "0";
        VerzoegerterVersand = string.Empty;
        InfoUndFehlerfelder = string.Empty;
        VariablesInfoFeld = string.Empty;
        DateinamePhysikalischOderEmail = string.Empty;
        DateiBezeichnung = string.Empty;
    }

    /// <summary>
    /// Equals the sum of the 37 field widths in the constructor. Changing a field without updating
    /// this number breaks Read's buffer size and the length stored in LaengeAuftrag.
    /// </summary>
    public static int Length => 348;

    /// <summary>
    /// Like every property here, the getter returns the stored padded text. For example, an
    /// AbsenderEigner set to "ABC" reads back as "ABC" followed by twelve spaces, and a
    /// SequenzNummer set to "7" reads back as "007".
    /// </summary>
    public string AbsenderEigner
    {
        get => GetElementValue(ElementTypes.ABSENDER_EIGNER);
        set => SetElement(ElementTypes.ABSENDER_EIGNER, value);
    }

    public string AbsenderPhysikalisch
    {
        get => GetElementValue(ElementTypes.ABSENDER_PHYSIKALISCH);
        set => SetElement(ElementTypes.ABSENDER_PHYSIKALISCH, value);
    }

    public string Blocklaenge
    {
        get => GetElementValue(ElementTypes.BLOCKLAENGE);
        set => SetElement(ElementTypes.BLOCKLAENGE, value);
    }

    public string DateiBezeichnung
    {
        get => GetElementValue(ElementTypes.DATEI_BEZEICHNUNG);
        set => SetElement(ElementTypes.DATEI_BEZEICHNUNG, value);
    }

    public string DateigroesseNutzdaten
    {
        get => GetElementValue(ElementTypes.DATEIGROESSE_NUTZDATEN);
        set => SetElement(ElementTypes.DATEIGROESSE_NUTZDATEN, value);
    }

    public string DateigroesseUebertragung
    {
        get => GetElementValue(ElementTypes.DATEIGROESSE_UEBERTRAGUNG);
        set => SetElement(ElementTypes.DATEIGROESSE_UEBERTRAGUNG, value);
    }

    public string Dateiname
    {
        get => GetElementValue(ElementTypes.DATEINAME);
        set => SetElement(ElementTypes.DATEINAME, value);
    }

    public string DateinamePhysikalischOderEmail
    {
        get => GetElementValue(ElementTypes.DATEINAME_PHYSIKALISCH_ODER_EMAIL);
        set => SetElement(ElementTypes.DATEINAME_PHYSIKALISCH_ODER_EMAIL, value);
    }

    public string Dateiversion
    {
        get => GetElementValue(ElementTypes.DATEIVERSION);
        set => SetElement(ElementTypes.DATEIVERSION, value);
    }

    public string DatumErstellung
    {
        get => GetElementValue(ElementTypes.DATUM_ERSTELLUNG);
        set => SetElement(ElementTypes.DATUM_ERSTELLUNG, value);
    }

    public string DatumUebertragungEmpfangenEnde
    {
        get => GetElementValue(ElementTypes.DATUM_UEBERTRAGUNG_EMPFANGEN_ENDE);
        set => SetElement(ElementTypes.DATUM_UEBERTRAGUNG_EMPFANGEN_ENDE, value);
    }

    public string DatumUebertragungEmpfangenStart
    {
        get => GetElementValue(ElementTypes.DATUM_UEBERTRAGUNG_EMPFANGEN_START);
        set => SetElement(ElementTypes.DATUM_UEBERTRAGUNG_EMPFANGEN_START, value);
    }

    public string DatumUebertragungGesendet
    {
        get => GetElementValue(ElementTypes.DATUM_UEBERTRAGUNG_GESENDET);
        set => SetElement(ElementTypes.DATUM_UEBERTRAGUNG_GESENDET, value);
    }

    public string ElektronischeUnterschrift
    {
        get => GetElementValue(ElementTypes.ELEKTRONISCHE_UNTERSCHRIFT);
        set => SetElement(ElementTypes.ELEKTRONISCHE_UNTERSCHRIFT, value);
    }

    public string EmpfaengerNutzer
    {
        get => GetElementValue(ElementTypes.EMPFAENGER_NUTZER);
        set => SetElement(ElementTypes.EMPFAENGER_NUTZER, value);
    }

    public string EmpfaengerPhysikalisch
    {
        get => GetElementValue(ElementTypes.EMPFAENGER_PHYSIKALISCH);
        set => SetElement(ElementTypes.EMPFAENGER_PHYSIKALISCH, value);
    }

    public string FehlerMassnahme
    {
        get => GetElementValue(ElementTypes.FEHLER_MASSNAHME);
        set => SetElement(ElementTypes.FEHLER_MASSNAHME, value);
    }

    public string FehlerNummer
    {
        get => GetElementValue(ElementTypes.FEHLER_NUMMER);
        set => SetElement(ElementTypes.FEHLER_NUMMER, value);
    }

    public string Identifikator
    {
        get => GetElementValue(ElementTypes.IDENTIFIKATOR);
        set => SetElement(ElementTypes.IDENTIFIKATOR, value);
    }

    public string InfoUndFehlerfelder
    {
        get => GetElementValue(ElementTypes.INFO_UND_FEHLERFELDER);
        set => SetElement(ElementTypes.INFO_UND_FEHLERFELDER, value);
    }

    public string Komprimierung
    {
        get => GetElementValue(ElementTypes.KOMPRIMIERUNG);
        set => SetElement(ElementTypes.KOMPRIMIERUNG, value);
    }

    public string Korrektur
    {
        get => GetElementValue(ElementTypes.KORREKTUR);
        set => SetElement(ElementTypes.KORREKTUR, value);
    }

    /// <summary>
    /// The setter is private so callers cannot change the stored length. SetAuftragssatz still
    /// overwrites it with whatever the read data holds, because it calls SetElement directly.
    /// </summary>
    public string LaengeAuftrag
    {
        get => GetElementValue(ElementTypes.LAENGE_AUFTRAG);
        private set => SetElement(ElementTypes.LAENGE_AUFTRAG, value);
    }

    public string Satzformat
    {
        get => GetElementValue(ElementTypes.SATZFORMAT);
        set => SetElement(ElementTypes.SATZFORMAT, value);
    }

    public string Satzlaenge
    {
        get => GetElementValue(ElementTypes.SATZLAENGE);
        set => SetElement(ElementTypes.SATZLAENGE, value);
    }

    public string SequenzNummer
    {
        get => GetElementValue(ElementTypes.SEQUENZ_NR);
        set => SetElement(ElementTypes.SEQUENZ_NR, value);
    }

    public string Status
    {
        get => GetElementValue(ElementTypes.STATUS);
        set => SetElement(ElementTypes.STATUS, value);
    }

    public string TransferNummer
    {
        get => GetElementValue(ElementTypes.TRANSFER_NUMMER);
        set => SetElement(ElementTypes.TRANSFER_NUMMER, value);
    }

    public string Uebertragungsweg
    {
        get => GetElementValue(ElementTypes.UEBERTRAGUNGSWEG);
        set => SetElement(ElementTypes.UEBERTRAGUNGSWEG, value);
    }

    public string VariablesInfoFeld
    {
        get => GetElementValue(ElementTypes.VARIABLES_INFO_FELD);
        set => SetElement(ElementTypes.VARIABLES_INFO_FELD, value);
    }

    public string VerfahrenKennung
    {
        get => GetElementValue(ElementTypes.VERFAHREN_KENNUNG);
        set => SetElement(ElementTypes.VERFAHREN_KENNUNG, value);
    }

    public string VerfahrenKennungSpezifikation
    {
        get => GetElementValue(ElementTypes.VERFAHREN_KENNUNG_SPEZIFIKATION);
        set => SetElement(ElementTypes.VERFAHREN_KENNUNG_SPEZIFIKATION, value);
    }

    public string Verschluesselungsart
    {
        get => GetElementValue(ElementTypes.VERSCHLUESSELUNGSART);
        set => SetElement(ElementTypes.VERSCHLUESSELUNGSART, value);
    }

    public string Version
    {
        get => GetElementValue(ElementTypes.VERSION);
        set => SetElement(ElementTypes.VERSION, value);
    }

    public string VerzoegerterVersand
    {
        get => GetElementValue(ElementTypes.VERZOEGERTER_VERSAND);
        set => SetElement(ElementTypes.VERZOEGERTER_VERSAND, value);
    }

    public string Wiederholung
    {
        get => GetElementValue(ElementTypes.WIEDERHOLUNG);
        set => SetElement(ElementTypes.WIEDERHOLUNG, value);
    }

    public string Zeichensatz
    {
        get => GetElementValue(ElementTypes.ZEICHENSATZ);
        set => SetElement(ElementTypes.ZEICHENSATZ, value);
    }

    /// <summary>
    /// Returns the fixed width of a field, and throws ArgumentException for a type not in the list,
    /// such as None.
    /// </summary>
    public int GetElementLength(ElementTypes elementType)
    {
        return GetElement(elementType).ElementLength;
    }

    /// <summary>
    /// Returns false with a message in err when the file is missing or reading fails. On success
    /// the fields hold the first 348 characters of the file and err stays empty. Exceptions thrown
    /// by SetAuftragssatz or SetElement are caught here as well.
    /// </summary>
    public bool Read(string path, out string err)
    {
        err = string.Empty;
        if (File.Exists(path))
        {
            FileStream fs = null;
            try
            {
                // Capacity is exactly Length, so any characters after the first 348 of the file
                // are ignored.
                var buffer = new char[Length];
                fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);

                // Disposing the reader also closes the stream. The Dispose in finally covers the
                // case where the reader was never created.
                using (var sr = new StreamReader(fs, DakotaConstant.StandardEncoding))
                {
                    // If the file holds fewer than 348 characters, the rest of the buffer keeps
                    // its default '\0' characters, and these end up in the trailing fields without
                    // an error.
                    sr.ReadBlock(buffer, 0, Length);
                    SetAuftragssatz(buffer);
                }
            }
            catch (Exception e)
            {
                err = $"Die Auftragssatzdatei \"{path}\" kann nicht gelesen werden! {e.Message}";
                return false;
            }
            finally
            {
                fs?.Dispose();
            }
        }
        else
        {
            err = $"Die Auftragssatzdatei \"{path}\" existiert nicht!";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Splits the buffer into fields by walking the element list and advancing an offset by each
    /// width. Each slice already has its field's exact width, so SetElement stores it without
    /// padding.
    /// </summary>
    public void SetAuftragssatz(char[] buffer)
    {
        // A null buffer leaves every field as it was.
        if (buffer == null)
            return;
        var str = new string(buffer);
        var start = 0;
        foreach (var e in elements)
        {
            // A buffer shorter than the combined widths makes Substring throw
            // ArgumentOutOfRangeException partway through, after the earlier fields have already
            // been replaced. Characters past 348 are ignored.
            SetElement(e.ElementType, str.Substring(start, e.ElementLength));
            start += e.ElementLength;
        }
    }

    /// <summary>
    /// Concatenates the fields in list order. Because SetElement already padded each value to full
    /// width, the padding here changes nothing and the result is always Length characters long.
    /// </summary>
    public override string ToString()
    {
        var sb = new StringBuilder(string.Empty);
        foreach (var e in elements)
            sb.Append(e.DataType == DataTypes.Alphanumeric
                ? GetElementValue(e.ElementType).PadRight(e.ElementLength, ' ')
                : GetElementValue(e.ElementType).PadLeft(e.ElementLength, '0'));

        return sb.ToString();
    }

    /// <summary>
    /// Creates or overwrites the file with the ToString text. Any exception, such as an invalid
    /// path or a locked file, is reported in err and the method returns false.
    /// </summary>
    public bool Write(string path, out string err)
    {
        err = string.Empty;
        FileStream fs = null;
        try
        {
            // FileShare.None keeps other handles from opening the file while it is being written.
            fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
            using var sw = new StreamWriter(fs, DakotaConstant.StandardEncoding);
            sw.Write(ToString());
            sw.Flush();
            sw.Close();
        }
        catch (Exception e)
        {
            err = $"Die  Auftragssatzdatei \"{path}\" kann nicht gespeichert werden! {e.Message}";
            return false;
        }
        finally
        {
            fs?.Dispose();
        }

        return true;
    }

    /// <summary>
    /// Linear search over the element list, used by the getters and by GetElementLength.
    /// </summary>
    private Element GetElement(ElementTypes elementType)
    {
        var element = elements.FirstOrDefault(e => e.ElementType == elementType);
        if (element != null)
            return element;
        throw new ArgumentException($"Das Auftragssatzelement \"{elementType}\" ist unbekannt");
    }

    private string GetElementValue(ElementTypes elementType)
    {
        return GetElement(elementType).elementValue;
    }

    /// <summary>
    /// Checks and stores one field. Values that IsEmpty treats as empty are stored as an empty
    /// string before padding, so they become all spaces or all zeros.
    /// </summary>
    private void SetElement(ElementTypes elementType, string value)
    {
        var element = elements.FirstOrDefault(e => e.ElementType == elementType);
        if (element != null)
        {
            var val = value.IsEmpty() ? string.Empty : value;
            // Overlong values are rejected rather than cut. For example, setting Version to "001"
            // throws because that field is two characters wide, and the stored value stays
            // unchanged.
            if (val.Length > element.ElementLength)
                throw new ArgumentException(
                    $"Die Länge des Elements \"{element.ElementType}\" darf die Länge von {element.ElementLength} nicht überschreiten.");

            // Example: VerfahrenKennung "AB" becomes "AB   " (five wide, right-padded), and
            // TransferNummer "12" becomes "012" (three wide, left-padded with '0').
            element.elementValue = element.DataType == DataTypes.Alphanumeric
                ? val.PadRight(element.ElementLength, ' ')
                : val.PadLeft(element.ElementLength, '0');
        }
        else
        {
            throw new ArgumentException($"Das Auftragssatzelement \"{elementType}\" ist unbekannt");
        }
    }
}
