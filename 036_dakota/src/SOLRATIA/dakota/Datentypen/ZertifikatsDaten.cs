using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Kommunikation;

namespace SOLRATIA.dakota.Datentypen;

/// <summary>
/// Basisklasse, die alle Informationen zur Zertifikatsverwaltung offen legt.
/// </summary>
[Serializable]
public class ZertifikatsDaten : ICloneable
{

	/// <summary>
	/// Maps a property name to a predicate deciding whether that property is written out; one rule
	/// per name, and a name with no entry is always serialized.
	/// </summary>
	private Dictionary<string, Func<bool>> serializeRules = [];

	#region public Properties
	/// <summary>
	/// Virtuelle Property:
	/// Ansprechpartner.
	/// </summary>
	public virtual string? AnsprechPartner { get; set; }

	/// <summary>
	/// Status des Zertifikats ("FertigKonfiguriert", "ZertifizierungsAntragNichtGestellt","ZertifizierungsAntwortNichtEingelesen","Abgelaufen","ZuWenigZertifikate")
	/// </summary>
	public CertificateStatus? CertificateStatus { get; set; }

	/// <summary>
	/// Email-Adresse der Institution
	/// </summary>
	public EmailAdresse EmailAdresse { get; set; }

	/// <summary>
	/// Kennzeichen des Zertifikats, ob es vorhanden ist (True) oder nicht (False)
	/// </summary>
	public bool? HasMeldestellenStatus { get; set; }

	/// <summary>
	/// Kennzeichen des Zertifikats, ob es von Festplatte importiert wurde
	/// </summary>
	public bool? IsImported { get; set; }

	/// <summary>
	/// Bitlänge des Signatur- und Verschlüsselungsschlüssels
	/// </summary>
	public int? KeyBitLength { get; set; }

	/// <summary>
	/// Seriennummer des Zertifikats
	/// </summary>
	public string SerienNummer { get; set; }

	/// <summary>
	/// Institutionen-Telefaxnummer.
	/// </summary>
	public TeleKommNr Telefax { get; set; }

	/// <summary>
	/// Institutionen-Telefonnummer.
	/// </summary>
	public TeleKommNr Telefon { get; set; }

	/// <summary>
	/// Hashwert des Zertifikats
	/// </summary>
	public string HashCode { get; set; } = string.Empty;

	/// <summary>
	/// Eindeutige ID des Zertifikats
	/// </summary>
	public string Id { get; set; } = string.Empty;

	/// <summary>
	/// Verschlüsselungsverfahren
	/// </summary>
	public EncryptionType? VerschluesselungsVerfahren { get; set; }

	/// <summary>
	/// Institution
	/// </summary>
	public string Institution { get; set; } = string.Empty;

	/// <summary>
	/// Ort
	/// </summary>
	public string Ort { get; set; } = string.Empty;

	/// <summary>
	/// Postleitzahl
	/// </summary>
	public string Postleitzahl { get; set; } = string.Empty;

	/// <summary>
	/// Straße
	/// </summary>
	public string Strasse { get; set; } = string.Empty;

	/// <summary>
	/// Gültig bis
	/// </summary>
	public DateTime? ZertifikatGueltigBis { get; set; }

	/// <summary>
	/// Gültig von
	/// </summary>
	public DateTime? ZertifikatGueltigVon { get; set; }
	#endregion

	/// <summary>
	/// Protected, so only derived classes create instances; they can add or replace rules after
	/// this constructor has run.
	/// </summary>
	protected ZertifikatsDaten()
	{
		// Serialisierungsregeln hinzufügen.
		AddSerializeRule(nameof(AnsprechPartner), () => !string.IsNullOrEmpty(AnsprechPartner));
		AddSerializeRule(nameof(CertificateStatus), () => CertificateStatus.HasValue);
		AddSerializeRule(nameof(HasMeldestellenStatus), () => HasMeldestellenStatus.HasValue);
		AddSerializeRule(nameof(IsImported), () => IsImported.HasValue);
		AddSerializeRule(nameof(KeyBitLength), () => KeyBitLength.HasValue);
		// Telefax gets no default instance below, so it is skipped when null or when its number is
		// empty or whitespace.
		AddSerializeRule(nameof(Telefax), () => Telefax is not null && !string.IsNullOrWhiteSpace(Telefax.Nummer));
		AddSerializeRule(nameof(VerschluesselungsVerfahren), () => VerschluesselungsVerfahren.HasValue);
		AddSerializeRule(nameof(ZertifikatGueltigBis), () => ZertifikatGueltigBis.HasValue);
		AddSerializeRule(nameof(ZertifikatGueltigVon), () => ZertifikatGueltigVon.HasValue);

		// Objekt instanzieren.
		EmailAdresse = new EmailAdresse();
		// EmailAdresse and Telefon start non-null, and neither has a rule, so both are always
		// serialized.
		Telefon = new TeleKommNr();
	}

	/// <summary> 
	/// Erstellt eine flache Kopie des aktuellen Zertifikats.
	/// </summary>      
	public object Clone()
	{
		// Mit dem Member-Wise-Operator werden Refrenzen an der selben Speicheradresse kopiert.
		var clone = (ZertifikatsDaten)MemberwiseClone();
		// Regeln, die an diese Instanz gebunden sind, werden an die Kopie gebunden.
		clone.serializeRules = new Dictionary<string, Func<bool>>();
		foreach (var (name, rule) in serializeRules)
		{
			clone.serializeRules[name] = ReferenceEquals(rule.Target, this)
				? (Func<bool>)Delegate.CreateDelegate(typeof(Func<bool>), clone, rule.Method)
				: rule;
		}
		return clone;
	}

	/// <summary>
	/// Assigning by indexer overwrites an existing rule for the same name instead of throwing, so a
	/// subclass can replace a default rule.
	/// </summary>
	protected void AddSerializeRule(string propertyName, Func<bool> rule)
	{
		serializeRules[propertyName] = rule;
	}

	protected bool Check(string propertyName)
	{
		// Returns true when no rule is registered for the name; otherwise the rule decides,
		// evaluated at call time against current values.
		return !serializeRules.TryGetValue(propertyName, out var rule) || rule();
	}

	/// <summary>
	/// These ShouldSerialize methods follow the XmlSerializer naming convention and must match the
	/// property names exactly to be picked up.
	/// </summary>
	public bool ShouldSerializeAnsprechPartner() => Check(nameof(AnsprechPartner));
	public bool ShouldSerializeCertificateStatus() => Check(nameof(CertificateStatus));
	public bool ShouldSerializeHasMeldestellenStatus() => Check(nameof(HasMeldestellenStatus));
	public bool ShouldSerializeIsImported() => Check(nameof(IsImported));
	public bool ShouldSerializeKeyBitLength() => Check(nameof(KeyBitLength));
	public bool ShouldSerializeTelefax() => Check(nameof(Telefax));
	public bool ShouldSerializeVerschluesselungsVerfahren() => Check(nameof(VerschluesselungsVerfahren));
	public bool ShouldSerializeZertifikatGueltigVon() => Check(nameof(ZertifikatGueltigVon));
	public bool ShouldSerializeZertifikatGueltigBis() => Check(nameof(ZertifikatGueltigBis));
}
