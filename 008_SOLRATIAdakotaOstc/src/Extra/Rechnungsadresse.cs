/*
 * Holds an optional billing address and checks it before it is sent. IsEmpty decides whether the
 * user entered any address field, with the email left out of that check. IsValid first skips fully
 * empty addresses. Next it requires first name, last name, company, country code, postcode and
 * town, then checks length limits and allowed characters field by field. It stops at the first
 * failure and reports the message and the FieldType to highlight. IsEmailValid checks the email on
 * its own and is not called by IsValid.
 */
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using SOLRATIA.dakota.Extensions;

namespace SOLRATIA.dakota.Ostc.Extra;

[Serializable]
public class Rechnungsadresse : ICloneable
{
  #region Constants

  /// <summary>
  /// Maximum lengths in characters. IsValid and IsEmailValid use them both in the checks and in the
  /// German error texts.
  /// </summary>
  private const int CEmailLength = 255;
  private const int CVornameLength = 30;
  private const int CNachnameLength = 100;
  private const int CFirmaLength = 80;
  private const int CStrasseLength = 50;
  private const int CHausnummerLength = 10;
  private const int CPostfachLength = 10;
  private const int CLaendercodeLength = 3;
  private const int CPostleitzahlLength = 10;
  private const int COrtLength = 40;

  #endregion Constants

  #region Methods

  public object Clone()
  {
    return MemberwiseClone();
  }

  /// <summary>
  /// Returns false with a user message when the email is missing or too long. On success, err is
  /// empty.
  /// </summary>
  public bool IsEmailValid(out string err)
  {
    err = string.Empty;

    // Whitespace only counts as missing too: for example, "   " fails here, not at the length
    // check.
    if (string.IsNullOrWhiteSpace(Email))
    {
      err = "Geben Sie die E-Mail-Adresse für den Empfang der Rechnung per E-Mail an!";
      return false;
    }

    // Example: an address of 256 characters fails and one of 255 passes.
    if (Email.Length > CEmailLength)
    {
      err = $"Die E-Mail-Adresse der Rechnungsadresse darf nicht mehr als {CEmailLength} Zeichen enthalten!";
      return false;
    }

    return true;
  }

  /// <summary>
  /// Prüft ob die Rechnungsadresse mit Eingaben befüllt ist. 
  /// </summary>
  /// <returns></returns>
  public bool IsEmpty()
  {
    if (this is null)
      return true;
    // Returns false as soon as any postal or name field has input. The email is not checked, so an
    // address with only an email still counts as empty.
    if (!Strasse.IsEmpty() || !Hausnummer.IsEmpty() || !Postfach.IsEmpty())
      return false;
    if (!Firma.IsEmpty())
      return false;
    if (!Vorname.IsEmpty())
      return false;
    if (!Nachname.IsEmpty())
      return false;
    if (!Laenderkennzeichen.IsEmpty())
      return false;
    if (!Postleitzahl.IsEmpty())
      return false;
    if (!Ort.IsEmpty())
      return false;

    return true;
  }

  /// <summary>
  /// Validiert die Eingabedaten.
  /// </summary>
  /// <param name="info">Validierungsergebnis</param>
  /// <param name="pruefFeld">Fehlerhaftes Eingabefeld</param>
  /// <returns>Status: true = Validierung ok. false = fehlerhafte Eingabe/Benutzereingabe erforderlich!</returns>
  public bool IsValid(out FieldType pruefFeld, out string info)
  {
    info = string.Empty;
    pruefFeld = FieldType.Unknown;

    // An address with no input at all is valid, so the billing address can be left out entirely.
    if (IsEmpty())
      return true;

    // Required fields are checked in this order, so the reported pruefFeld is the first missing
    // one. Street, house number and PO box are not required.
    if (Vorname.IsEmpty())
    {
      info = "Geben Sie den Vornamen an!";
      pruefFeld = FieldType.Vorname;
      return false;
    }
    if (Nachname.IsEmpty())
    {
      info = "Geben Sie den Nachnamen an!";
      pruefFeld = FieldType.Nachname;
      return false;
    }
    if (Firma.IsEmpty())
    {
      info = "Geben Sie den Namen der Institution (Firma) an!";
      pruefFeld = FieldType.Firma;
      return false;
    }
    if (Laenderkennzeichen.IsEmpty())
    {
      info = "Geben Sie das Länderkennzeichen an!";
      pruefFeld = FieldType.Land;
      return false;
    }
    if (Postleitzahl.IsEmpty())
    {
      info = "Geben Sie die Postleitzahl an!";
      pruefFeld = FieldType.Postleitzahl;
      return false;
    }
    if (Ort.IsEmpty())
    {
      info = "Geben Sie den Ort an!";
      pruefFeld = FieldType.Ort;
      return false;
    }

    // Length and character checks follow. They run only after every required field is present, and
    // they use ?. so a null field never fails a length check.
    if (Vorname?.Length > CVornameLength)
    {
      info = $"Der Vorname der Rechnungsadresse darf nicht mehr als {CVornameLength} Zeichen enthalten!";
      pruefFeld = FieldType.Vorname;
      return false;
    }
    // Allows only ASCII letters, '/', space and '-'. IgnoreCase adds no umlauts: "Anna-Lena"
    // passes, "Jörg" fails.
    Regex matchCharacters = new(@"^[a-zA-Z/ \ -]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    if (!string.IsNullOrWhiteSpace(Vorname) && !matchCharacters.IsMatch(Vorname))
    {
      info = @"Der Vorname der Rechnungsadresse darf nur folgende Zeichen enthalten: ""A""-""Z"", ""a""-""z"", ""/"", Leerzeichen und ""-""!";
      pruefFeld = FieldType.Vorname;
      return false;
    }
    if (Nachname?.Length > CNachnameLength)
    {
      info = $"Der Nachname der Rechnungsadresse darf nicht mehr als {CNachnameLength} Zeichen enthalten!";
      pruefFeld = FieldType.Nachname;
      return false;
    }
    // Same character set for the last name as for the first name.
    matchCharacters = new(@"^[a-zA-Z/ \ -]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    if (!string.IsNullOrWhiteSpace(Nachname) && !matchCharacters.IsMatch(Nachname))
    {
      info = @"Der Nachname der Rechnungsadresse darf nur folgende Zeichen enthalten: ""A""-""Z"", ""a""-""z"", ""/"", Leerzeichen und ""-""!";
      pruefFeld = FieldType.Nachname;
      return false;
    }
    if (Firma?.Length > CFirmaLength)
    {
      info = $"Die Firma der Rechnungsadresse darf nicht mehr als {CFirmaLength} Zeichen enthalten!";
      pruefFeld = FieldType.Firma;
      return false;
    }
    // Company names may also hold digits, '(', ')', '.' and '/'. Example: "Muster GmbH (Nord)"
    // passes, "Müller & Co." fails on 'ü' and '&'.
    matchCharacters = new(@"^[a-zA-Z0-9 \()\-\.\/]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    if (!string.IsNullOrWhiteSpace(Firma) && !matchCharacters.IsMatch(Firma))
    {
      info = @"Die Firma der Rechnungsadresse darf nur folgende Zeichen enthalten: ""A""-""Z"", ""a""-""z"", Leerzeichen, ""("", "")"", ""-"" ""."" und ""/""!";
      pruefFeld = FieldType.Firma;
      return false;
    }
    // Street, house number and PO box are optional, so only their length is limited.
    if (Strasse?.Length > CStrasseLength)
    {
      info = $"Die Straße der Rechnungsadresse darf nicht mehr als {CStrasseLength} Zeichen enthalten!";
      pruefFeld = FieldType.Strasse;
      return false;
    }
    if (Hausnummer?.Length > CHausnummerLength)
    {
      info = $"Die Hausnummer der Rechnungsadresse darf nicht mehr als {CHausnummerLength} Zeichen enthalten!";
      pruefFeld = FieldType.HausNummer;
      return false;
    }
    if (Postfach?.Length > CPostfachLength)
    {
      info = $"Das Postfach der Rechnungsadresse darf nicht mehr als {CPostfachLength} Zeichen enthalten!";
      pruefFeld = FieldType.PostFach;
      return false;
    }
    // Length is checked before content: "DEUX" fails here at 4 characters, before the digit check
    // is reached.
    if (Laenderkennzeichen?.Length > CLaendercodeLength)
    {
      info = $"Das Länderkennzeichen der Rechnungsadresse darf nicht mehr als {CLaendercodeLength} Zeichen enthalten!";
      pruefFeld = FieldType.Land;
      return false;
    }
    // Rejects any digit anywhere. "D" passes, "D1" fails.
    matchCharacters = new(@"^[^0-9]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    if (!string.IsNullOrWhiteSpace(Laenderkennzeichen) && !matchCharacters.IsMatch(Laenderkennzeichen))
    {
      info = "Das Länderkennzeichen der Rechnungsadresse darf keine Zahlen enthalten!";
      pruefFeld = FieldType.Land;
      return false;
    }
    if (Postleitzahl?.Length > CPostleitzahlLength)
    {
      info = $"Die Postleitzahl der Rechnungsadresse darf nicht mehr als {CPostleitzahlLength} Zeichen enthalten!";
      pruefFeld = FieldType.Postleitzahl;
      return false;
    }
    if (Ort?.Length > COrtLength)
    {
      info = $"Der Ort der Rechnungsadresse darf nicht mehr als {COrtLength} Zeichen enthalten!";
      pruefFeld = FieldType.Ort;
      return false;
    }

    // All checks passed: info stays empty and pruefFeld stays Unknown.
    return true;
  }
  #endregion Methods

  #region Properties

  /// <summary>
  /// Firma, nur vollständiger Name des Unternehmens inklusive Klammerzusatz!
  /// </summary>
  [XmlElement("Re_Firma")]
  public string? Firma { get; set; }

  /// <summary>
  /// Vorname, muss ausgefüllt werden
  /// </summary>
  [XmlElement("Re_Vorname")]
  public string? Vorname { get; set; }

  /// <summary>
  /// Nachname, muss ausgefüllt werden
  /// </summary>
  [XmlElement("Re_Nachname")]
  public string? Nachname { get; set; }

  /// <summary>
  /// Straße
  /// </summary>
  [XmlElement("Re_Strasse")]
  public string? Strasse { get; set; }

  /// <summary>
  /// Hausnummer
  /// </summary>
  [XmlElement("Re_Hausnummer")]
  public string? Hausnummer { get; set; }

  /// <summary>
  /// Postfach
  /// </summary>
  [XmlElement("Re_Postfach")]
  public string? Postfach { get; set; }

  /// <summary>
  /// Landeskennzeichen des Unternehmens
  /// </summary>
  [XmlElement("Re_Länderkennzeichen")]
  public string? Laenderkennzeichen { get; set; }

  /// <summary>
  /// PLZ
  /// </summary>
  [XmlElement("Re_PLZ")]
  public string? Postleitzahl { get; set; }

  /// <summary>
  /// Ort des Unternehmens
  /// </summary>
  [XmlElement("Re_Ort")]
  public string? Ort { get; set; }

  /// <summary>
  /// Email
  /// </summary>
  [XmlElement("Re_Email")]
  public string Email { get; set; } = string.Empty;
  #endregion Properties
}
