namespace SOLRATIA.dakota.ProgArg;

/// <summary>
/// Programmfunktionen für das Assistenten-Tool, Dakota.Suite und KOM-Client
/// </summary>
public enum ProgramFunction
{
	/// <summary>
	/// Parameter ungültig, <see cref="ProgramKind"/> wird geprüft
	/// </summary>
	Ungueltig,

	/// <summary>
	/// Argument ungültig, Programm bricht die Verarbeitung ab.
	/// </summary>
	UngueltigesArgument,

	/// <summary>
	/// Funktion: "Beenden"
	/// </summary>
	Beenden,

	/// <summary>
	/// "Standard"-Modus, kein Spezialmodus von Dakota wurde festgelegt.
	/// </summary>
	Programm,

	/// <summary>
	/// Funktion: "Konfigurationstool" 
	/// </summary>
	KonfigurationsTool,

	/// <summary>
	/// Funktion: "Annahmestelle einlesen"
	/// </summary>
	AnnahmestellenEinlesen,

	/// <summary>
	/// Funktion: "Privaten Schlüssel verarbeiten"
	/// </summary>
	PrivatenSchluesselVerarbeiten,

	/// <summary>
	/// Funktion: "Neuen Schlüssel importieren"
	/// </summary>
	ImportNeuerSchluessel,

	/// <summary>
	/// Funktion: "Sicherung erstellen"
	/// </summary>
	SicherungErstellen,

	/// <summary>
	/// Funktion: "Sicherung erstellen" beim Deinstallieren
	/// </summary>
	SicherungErstellenBeimDeinstallieren,

	/// <summary>
	/// Funktion: "Sicherung wiederherstellen"
	/// </summary>
	SicherungWiederherstellen,

	/// <summary>
	/// Funktion: "Stammdatenupdate"
	/// </summary>
	StammdatenUpdate,

	/// <summary>
	/// Funktion: "Stammdatenupdate" Automatik-Modus
	/// </summary>
	StammdatenUpdateAutomatisch,

	/// <summary>
	/// Funktion: "Stammdatenupdate mit Datei"
	/// </summary>
	StammdatenupdateMitDatei,

	/// <summary>
	/// Funktion: "Versandart ändern"
	/// </summary>
	VersandartAendern,

	/// <summary>
	/// Funktion: "ZertifikatsAntrag"
	/// </summary>
	ZertifikatAntragErster,

	/// <summary>
	/// Funktion: "NeuerZertifikatsAntrag"
	/// </summary>
	ZertifikatsAntragFolge,

	/// <summary>
	/// Funktion: "ZertifikatsAntragVonKopie"
	/// </summary>
	ZertifikatsAntragVonKopie,

	/// <summary>
	/// Funktion: "Zertifizierungsantwort einlesen"
	/// </summary>
	ZertifizierungsantwortEinlesen,

	/// <summary>
	/// Funktion: "Assistent"
	/// </summary>
	Assistent,

	/// <summary>
	/// Funktion: "DateiEntschluesseln"
	/// </summary>
	DateiEntschluesseln,

	/// <summary>
	/// Funktion: "Entschlüsseln"
	/// </summary>
	Entschluesseln,

	/// <summary>
	/// Funktion: "KurzprotokollAnzeigen"
	/// </summary>
	KurzprotokollAnzeigen,

	/// <summary>
	/// Funktion: "Programmkonfiguration" / "Optionen"
	/// </summary>
	OptionenAnzeigen,

	/// <summary>
	/// Funktion: "Rueckmeldungen verwalten" / "Kommunikationsserver Rueckmeldungen"
	/// </summary>
	RueckmeldungenVerwalten,

	/// <summary>
	/// Funktion: "StandardZertifikatSetzen" / "Standardzertifikatsverbindung"
	/// </summary>
	StandardZertifikatSetzen,

	/// <summary>
	/// Funktion: "StatusabfrageKomServerErstellen"
	/// </summary>
	StatusabfrageKomServerErstellen,

	/// <summary>
	/// Funktion: "Verarbeiten"
	/// </summary>
	Verarbeiten,

	/// <summary>
	/// Funktion: "Versicherungsnummern anzeigen"
	/// </summary>
	VersicherungsnummernAnzeigen,

	/// <summary>
	/// Funktion: "Zertifikatsstatus abfragen"
	/// </summary>
	ZertifikatsstatusAbfragen,

	/// <summary>
	/// Funktion: "Zertifikat auswaehlen" / "Zertifikatsverbindung"
	/// </summary>
	ZertifikatAuswaehlen,

	/// <summary>
	/// Funktion: "Zertifikatsverwaltung" / "Zertifikatsverbindungsverwaltung"
	/// </summary>
	Zertifikatsverwaltung,
}

/// <summary>
/// der aktuell benutzte Programmteil von Dakota
/// </summary>
public enum ProgramKind
{
	/// <summary>
	/// Undefinierter Programmteil, kann nicht ermittelt werden!
	/// </summary>
	Ungueltig,

	/// <summary>
	/// Assistenten-Programmteil - alle alten ELSTER-Zertifikate vor 2009
	/// </summary>
	Assistent,

	/// <summary>
	/// Dakota.Suite-Programmteil 
	/// </summary>
	Dakota,

	/// <summary>
	/// Client-Programmteil für das Einbinden von Absender-Zertifikaten
	/// </summary>
	Zertifikatsverwaltung,
}
