/*
 * Keeps a log of file processing steps in Protokoll.xml. Each root child is an "Eintrag" element
 * with a Guid, metadata children, and one "Aktion" child per recorded step whose details sit in
 * attributes. ProtokolleintragSchreiben reloads the file into _protokollDocument and creates or
 * updates the entry for the Guid. It then links receipts, technical errors and processing
 * confirmations onto the matching outgoing data entry, may move the oldest entries into a backup
 * file, and saves. ProtokolleintragFuellen maps an entry element back to a ProtokollEintrag, whose
 * static helpers derive display times, messages and sort keys from its action list. Enum values
 * are stored by name and matched back by ProtokollConvert.
 */
namespace SOLRATIA.dakota
{
	#region Using Directives

	using System;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Xml.Linq;
	using System.Collections.Generic;

	#endregion

	/// <summary>Stellt Funktionen zum Lesen und Schreiben der Protokolldatei bereit.</summary>
	public class Protokoll
	{
		#region Properties

        /// <summary>Ruft die Boolewsche Eigenschaft "ProtokolleintraegeBegrenzen" ab oder legt diese fest.</summary>
        /// <value>
        ///   <c>true</c> wenn die Anzahl der Protokolleinträge begrenzt werden soll; andernfalls, <c>false</c>.
        /// </value>
        public bool ProtokolleintraegeBegrenzen { private get; set; }

        /// <summary>Ruft die Eigenschaft "MaximaleAnzahlProtokolleintraege" ab oder legt diese fest.</summary>
        /// <value>Die maximale Anzahl an Protokolleinträgen.</value>
        public int MaximaleAnzahlProtokolleintraege { private get; set; }

        /// <summary>Ruft die Eigenschaft "RestAnzahlProtokolleintraege" ab oder legt diese fest.</summary>
        /// <value>Die Anzahl der Protokolleinträge, die uebrig bleiben soll, wenn das Kürzen der Protokolldatei vorgenommen wird. Diese Anzahl gibt die k bzw. die h anzuzeigenden Protokolleinträge nach dem Kürzen an.</value>
        public int RestAnzahlProtokolleintraege { get; set; }
        #endregion

        #region private Member

        /// <summary>
        /// Full path of Protokoll.xml inside the given directory, fixed at construction; every
        /// read, write and delete method loads or saves exactly this path.
        /// </summary>
        private readonly string _protokollDatei;
		/// <summary>
		/// Kept so ProtokollBackupAnlegen can place the backup files for trimmed entries next to
		/// the main log file.
		/// </summary>
		private readonly string _protokollVerzeichnis;
		/// <summary>
		/// Set by ProtokollDateiAnlegen at the start of each write, either loaded from disk or
		/// freshly created. ProtokolleintragSchreiben edits its root in place and saves it. The
		/// reading and deleting methods ignore this field and load their own copy, so it reflects
		/// the file only during and right after a write.
		/// </summary>
		private XDocument _protokollDocument;

		#endregion

        #region Enums

	    /// <summary>Rückgabewerte für einige Methoden.</summary>
	    public enum ErgebnisEnum
        {
            /// <summary>unbekannt</summary>
            Unbekannt = 0,
            /// <summary>Erfolgreich</summary>
            Erfolgreich = 1,
            /// <summary>Fehlgeschlagen</summary>
            FehlGeschlagen = 2,
            /// <summary>Datensatz nicht vorhanden</summary>
            DatensatzNichtVorhanden = 3,
        }

        /// <summary>Gibt an, wie eine Aktion ausgeführt wurde.</summary>
        public enum AktionErfolgreichEnum
        {
            /// <summary>Erfolgreich</summary>
            Erfolgreich = 0,
            /// <summary>Fehlgeschlagen</summary>
            FehlGeschlagen = 1,
            /// <summary>Ignorieren</summary>
            Ignorieren = 2,
            /// <summary>Technischer Fehler</summary>
            TechnischerFehler = 3,
        }
        #endregion

        #region Constructor

        /// <summary>Konstruktor.</summary>
        /// <param name="protokollVerzeichnis">Das Protokollverzeichnis.</param>
        public Protokoll(string protokollVerzeichnis)
		{
			// Path.Combine throws for a null directory, and any exception from these two
			// assignments is rethrown as an ArgumentException naming the parameter. When
			// construction succeeds, both path fields are set.
			try
			{
				_protokollVerzeichnis = protokollVerzeichnis;
				_protokollDatei = Path.Combine(_protokollVerzeichnis, "Protokoll.xml");
			}
			catch
			{
				throw new ArgumentException(string.Format(StringHelper.FormatProvider, "Das Protokollverzeichnis {0} ist ungültig!", protokollVerzeichnis), "protokollVerzeichnis");
			}
        }

        #endregion

        /// <summary>Klasse "StatusabfrageEintrag" (Properteis)</summary>
        public class StatusabfrageEintrag
        {
            /// <summary>Ruft die Eigenschaft "eXTraServer" ab oder legt diese fest.</summary>
            /// <value>Der eXTra-Server.</value>
            public Konstanten.eXTra.eXTraServerTyp eXTraServer { get; set; }

            /// <summary>Ruft die Eigenschaft "Url" ab oder legt diese fest.</summary>
            /// <value>Der eXTra-Server, falls nicht verwendet, der Ausgabepfad.</value>
            public string Url { get; set; }

            /// <summary>Ruft die Eigenschaft "AbsenderId" ab oder legt diese fest.</summary>
            /// <value>Die Absender ID.</value>
            public string AbsenderId { get; set; }

            /// <summary>Ruft die Eigenschaft "DatenannahmeStelle" ab oder legt diese fest.</summary>
            /// <value>Die Datenannahmestelle.</value>
            public string DatenannahmeStelle { get; set; }

            /// <summary>Ruft die Eigenschaft "Verfahren" ab oder legt diese fest.</summary>
            /// <value>Das Verfahren.</value>
            public string Verfahren { get; set; }

            /// <summary>Ruft die Eigenschaft "RequestId" ab oder legt diese fest.</summary>
            /// <value>Die RequestId.</value>
            public string RequestId { get; set; }

            /// <summary>Ruft die Eigenschaft "ResponseId" ab oder legt diese fest.</summary>
            /// <value>Die ResponseId.</value>
            public string ResponseId { get; set; }

            /// <summary>Ruft die Eigenschaft "AnnahmeBestaetigt" ab oder legt diese fest.</summary>
            /// <value>Wahr, wenn die Annahme bestätigt wurde, sonst falsch.</value>
            public bool AnnahmeBestaetigt { get; set; }

            /// <summary>Ruft die Eigenschaft "ReportCode" ab oder legt diese fest.</summary>
            /// <value>Der ReportCode.</value>
            public string ReportCode { get; set; }

            /// <summary>Ruft die Eigenschaft "ReportText" ab oder legt diese fest.</summary>
            /// <value>Der ReportText.</value>
            public string ReportText { get; set; }
        }

        /// <summary>Klasse "AktionsEintrag" (Properteis)</summary>
        public class AktionsEintrag
        {
            /// <summary>Ruft die Eigenschaft "Aktion" ab oder legt diese fest.</summary>
            /// <value>Die Aktion.</value>
            public Konstanten.AktionEnum Aktion { get; set; }

            /// <summary>Ruft die Eigenschaft "Zeitpunkt" ab oder legt diese fest.</summary>
            /// <value>Der Zeitpunkt.</value>
            public DateTime? Zeitpunkt { get; set; }

            /// <summary>Ruft die Eigenschaft "AktionErfolgreichAusgefuehrt" ab oder legt diese fest.</summary>
            /// <value>Wahr, wenn die Aktion/Ausführung erfolgreich, sonst falsch.</value>
            public bool AktionErfolgreichAusgefuehrt { get; set; }

            /// <summary>Ruft die Eigenschaft "Information" ab oder legt diese fest.</summary>
            /// <value>Die Information.</value>
            public string Information { get; set; }

            /// <summary>Ruft die Eigenschaft "UebertragungsArt" ab oder legt diese fest.</summary>
            /// <value>Die Art der Übertragung.</value>
            public UebertragungCore.UebertragungsArtEnum UebertragungsArt { get; set; }

            /// <summary>Ruft die Eigenschaft "EmpfaengerEmailAdresse" ab oder legt diese fest.</summary>
            /// <value>Die E-Mail-Addresse des Empfängers.</value>
            public string EmpfaengerEmailAdresse { get; set; }

            /// <summary>Ruft die Eigenschaft "VerzeichnisBeiVerzeichnisAusgabeOderFtp" ab oder legt diese fest.</summary>
            /// <value>Das Verzeichnis bei einer Verzeichnisausgabe oder einem FTP-Upload.</value>
            public string VerzeichnisBeiVerzeichnisAusgabeOderFtp { get; set; }

            /// <summary>Ruft die Eigenschaft "eXTraServer" ab oder legt diese fest.</summary>
            /// <value>Der eXTra-Server.</value>
            public Konstanten.eXTra.eXTraServerTyp eXTraServer { get; set; }

            /// <summary>Ruft die Eigenschaft "Url" ab oder legt diese fest.</summary>
            /// <value>Der eXTra-Server, falls nicht verwendet, der Ausgabepfad.</value>
            public string Url { get; set; }

            /// <summary>Ruft die Eigenschaft "RequestId" ab oder legt diese fest.</summary>
            /// <value>Die RequestId.</value>
            public string RequestId { get; set; }

            /// <summary>Ruft die Eigenschaft "ResponseId" ab oder legt diese fest.</summary>
            /// <value>Die ResponseId.</value>
            public string ResponseId { get; set; }

            /// <summary>Ruft die Eigenschaft "ReportCode" ab oder legt diese fest.</summary>
            /// <value>Der ReportCode.</value>
            public string ReportCode { get; set; }

            /// <summary>Ruft die Eigenschaft "ReportText" ab oder legt diese fest.</summary>
            /// <value>Der ReportText.</value>
            public string ReportText { get; set; }

            /// <summary>Ruft die Eigenschaft "Dateiname" ab oder legt diese fest.</summary>
            /// <value>Der Dateiname.</value>
            public string Dateiname { get; set; }

            /// <summary>Ruft die Eigenschaft "DateifolgeNummerAg" ab oder legt diese fest.</summary>
            /// <value>Die Dateifolgenummer AG.</value>
            public string DateifolgeNummerAg { get; set; }

            /// <summary>Ruft die Eigenschaft "DateifolgeNummerDav" ab oder legt diese fest.</summary>
            /// <value>Die Dateifolgenummer DAV.</value>
            public string DateifolgeNummerDav { get; set; }

            /// <summary>Ruft die Eigenschaft "AuftragsNr" ab oder legt diese fest.</summary>
            /// <value>Die Auftragsnummer.</value>
            public string AuftragsNr { get; set; }

            /// <summary>Ruft die Eigenschaft "ArchivDatei" ab oder legt diese fest.</summary>
            /// <value>Das Archiv.</value>
            public string ArchivDatei { get; set; }
        }

        /// <summary>Klasse "ProtokollEintrag" (Properteis)</summary>
        public class ProtokollEintrag : IComparable<ProtokollEintrag>
		{
			#region Constructor

			/// <summary>Konstruktor.</summary>
			public ProtokollEintrag()
			{
                // Starts as Unbekannt so an entry built in code has a defined transfer type even
                // when no transfer takes place; SetAktion writes this value for transfer-type
                // actions.
                UebertragungsArt = UebertragungCore.UebertragungsArtEnum.Unbekannt;

			    // The literal is assigned before the reflection lookup so Version is set even if
			    // that lookup throws; the catch below assigns the same value again.
			    this.Version = "6.4.0.0";
                try
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();

                    // GetCustomAttribute yields null when the assembly carries no file version
                    // attribute; the assembly name's version is then used instead.
                    AssemblyFileVersionAttribute fileVersionAttribute = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyFileVersionAttribute));

                    // Commas are replaced by dots so any comma-separated version text is stored in
                    // dotted form in the Version attribute of the Guid element.
                    this.Version = fileVersionAttribute != null ? fileVersionAttribute.Version.Replace(',', '.') : assembly.GetName().Version.ToString().Replace(',', '.');
                }
                catch
                {
                    this.Version = "6.4.0.0";
                }
            }

            #endregion

            #region Enums

            /// <summary>Stellt eine mögliche Zeitpunkt-Sortierreihenfolge zur Verfügung.
            /// Für das Sortieren der Protokolleinträge.</summary>
            public enum SortierReihenFolgeEnum
            {
                /// <summary>Aufsteigend.</summary>
                Aufsteigend = 0,
                /// <summary>Absteigend</summary>
                Absteigend = 1
            }
            #endregion

            #region Static Member

            /// <summary>Ruft die statische Eigenschaft "SortierReihenFolge" ab oder legt diese fest.</summary>
            /// <value>Die Sortierreihenfolge.</value>
            public static SortierReihenFolgeEnum SortierReihenFolge { private get; set; }

            /// <summary>Die statische Eigenschaft "PruefZeitpunktVergleichen".</summary>
            public static readonly Comparison<Protokoll.ProtokollEintrag> PruefZeitpunktVergleichen = (p1, p2) =>
            {
                // Every comparator reads the static SortierReihenFolge at call time, so it must be
                // set before a sort and applies to every sort in the process. A null on either
                // side yields 1 for ascending and -1 for descending, without regard to which side
                // is null.
                if ((p1 == null) || (p2 == null))
                {
                    return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1;
                }

                //// Compare(x, y) gibt Folgendes zurück: 
                //// Kleiner als 0: x ist vor y in der Sortierreihenfolge.
                //// Null: x kommt am selben Platz in der gleichen Sortierreihenfolge vor wie y.
                //// Größer als 0: x ist nach y in der Sortierreihenfolge.

            string fehlerMeldung;
            AktionErfolgreichEnum erfolgreich;
            // Both timestamps come from PruefZeitpunkt, the newest check step or the fallback
            // action chosen there; its success flag and message outputs are discarded because only
            // the date decides the order.
            DateTime? zeitPunkt1 = ProtokollEintrag.PruefZeitpunkt(p1, out erfolgreich, out fehlerMeldung);
            DateTime? zeitPunkt2 = ProtokollEintrag.PruefZeitpunkt(p2, out erfolgreich, out fehlerMeldung);

            // Two entries without a derivable time compare as equal, so their relative order
            // depends on the sort algorithm.
            if ((!zeitPunkt1.HasValue) && (!zeitPunkt2.HasValue))
            {
                return 0;
            }

            // An undated first entry sorts after a dated one when ascending and before it when
            // descending, so undated entries collect at the end of an ascending list.
            if (!zeitPunkt1.HasValue)
            {
                return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1;
            }

            // Mirror of the previous case with the roles swapped: the dated first entry goes
            // before the undated second one in ascending order.
            if (!zeitPunkt2.HasValue)
            {
                return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? -1 : 1;
            }

            // The sign from DateTime.Compare is flipped for descending order. Example: p1 earlier
            // than p2 gives a negative value, so ascending puts p1 first, while descending
            // multiplies by -1 and puts p2 first.
            return DateTime.Compare(zeitPunkt1.Value, zeitPunkt2.Value) * (SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1);
        };

            /// <summary>Die statische Eigenschaft "VerEntschluesselnZeitpunktVergleichen".</summary>
            public static readonly Comparison<Protokoll.ProtokollEintrag> VerEntschluesselnZeitpunktVergleichen = (p1, p2) =>
            {
                // Same null and ordering scheme as PruefZeitpunktVergleichen, but the times come
                // from VerEntschluesselnZeitpunkt.
                if ((p1 == null) || (p2 == null))
                {
                    return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1;
                }

                //// Compare(x, y) gibt Folgendes zurück: 
                //// Kleiner als 0: x ist vor y in der Sortierreihenfolge.
                //// Null: x kommt am selben Platz in der gleichen Sortierreihenfolge vor wie y.
                //// Größer als 0: x ist nach y in der Sortierreihenfolge.

            string fehlerMeldung;
            AktionErfolgreichEnum erfolgreich;
            // For receipts and status queries this is the newest transfer time, for orders the
            // newest create-order time, and otherwise the newest encrypt or decrypt step.
            DateTime? zeitPunkt1 = ProtokollEintrag.VerEntschluesselnZeitpunkt(p1, out erfolgreich, out fehlerMeldung);
            DateTime? zeitPunkt2 = ProtokollEintrag.VerEntschluesselnZeitpunkt(p2, out erfolgreich, out fehlerMeldung);

            // Entries without an encryption time are handled as in the check-time comparator:
            // equal to each other, and at the end in ascending order.
            if ((!zeitPunkt1.HasValue) && (!zeitPunkt2.HasValue))
            {
                return 0;
            }

            if (!zeitPunkt1.HasValue)
            {
                return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1;
            }

            if (!zeitPunkt2.HasValue)
            {
                return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? -1 : 1;
            }

            return DateTime.Compare(zeitPunkt1.Value, zeitPunkt2.Value) * (SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1);
        };

            /// <summary>Die statische Eigenschaft "UebertragenZeitpunktVergleichen".</summary>
            public static readonly Comparison<Protokoll.ProtokollEintrag> UebertragenZeitpunktVergleichen = (p1, p2) =>
            {
                // Same scheme again, keyed on the transfer or receive time that
                // UebertragenZeitpunkt picks for each file type.
                if ((p1 == null) || (p2 == null))
                {
                    return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1;
                }

                //// Compare(x, y) gibt Folgendes zurück: 
                //// Kleiner als 0: x ist vor y in der Sortierreihenfolge.
                //// Null: x kommt am selben Platz in der gleichen Sortierreihenfolge vor wie y.
                //// Größer als 0: x ist nach y in der Sortierreihenfolge.

            string fehlerMeldung;
            AktionErfolgreichEnum aktionErfolgreichEnum;
            // UebertragenZeitpunkt builds message text as a side effect; that output is thrown
            // away here, so sorting costs the string work but uses only the date.
            DateTime? zeitPunkt1 = ProtokollEintrag.UebertragenZeitpunkt(p1, out aktionErfolgreichEnum, out fehlerMeldung);
            DateTime? zeitPunkt2 = ProtokollEintrag.UebertragenZeitpunkt(p2, out aktionErfolgreichEnum, out fehlerMeldung);

            // Undated entries, for example outgoing files never transferred, compare equal to each
            // other and sort last when ascending.
            if ((!zeitPunkt1.HasValue) && (!zeitPunkt2.HasValue))
            {
                return 0;
            }

            if (!zeitPunkt1.HasValue)
            {
                return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1;
            }

            if (!zeitPunkt2.HasValue)
            {
                return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? -1 : 1;
            }

            return DateTime.Compare(zeitPunkt1.Value, zeitPunkt2.Value) * (SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1);
        };

            /// <summary>Die statische Eigenschaft "DateinameVergleichen".</summary>
            public static readonly Comparison<Protokoll.ProtokollEintrag> DateinameVergleichen = (p1, p2) =>
            {
                // Unlike the time comparators, the string-based ones below have no undated case,
                // because String.Compare orders null before any string.
                if ((p1 == null) || (p2 == null))
                {
                    return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1;
                }

                //// Compare(x, y) gibt Folgendes zurück: 
                //// Kleiner als 0: x ist vor y in der Sortierreihenfolge.
                //// Null: x kommt am selben Platz in der gleichen Sortierreihenfolge vor wie y.
                //// Größer als 0: x ist nach y in der Sortierreihenfolge.

            string x = ProtokollEintrag.DateinamenWert(p1);
            // DateinamenWert replaces the file name of receipts and status queries by a fixed
            // label, so those entries group together instead of sorting by their stored file
            // names.
            string y = ProtokollEintrag.DateinamenWert(p2);
            // Ordinal comparison ignoring case makes "a.xml" and "A.XML" equal, and orders by
            // character code rather than by culture rules.
            return String.Compare(x, y, StringComparison.OrdinalIgnoreCase) * (SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1);
        };

            /// <summary>Die statische Eigenschaft "KassenartVergleichen".</summary>
            public static readonly Comparison<Protokoll.ProtokollEintrag> KassenartVergleichen = (p1, p2) =>
            {
                // The Kassenart key mixes the stored value for data files with fixed labels for
                // receipts, status queries and orders, as set by KassenartWert.
                if ((p1 == null) || (p2 == null))
                {
                    return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1;
                }

                //// Compare(x, y) gibt Folgendes zurück: 
                //// Kleiner als 0: x ist vor y in der Sortierreihenfolge.
                //// Null: x kommt am selben Platz in der gleichen Sortierreihenfolge vor wie y.
                //// Größer als 0: x ist nach y in der Sortierreihenfolge.

            string x = KassenartWert(p1);
            // KassenartWert returns an empty string for file types outside its switch, so such
            // entries sort before any named Kassenart in ascending order.
            string y = KassenartWert(p2);
            return String.Compare(x, y, StringComparison.OrdinalIgnoreCase) * (SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1);
        };

            /// <summary>Die statische Eigenschaft "DateifolgenummerVergleichen".</summary>
            public static readonly Comparison<Protokoll.ProtokollEintrag> DateifolgenummerVergleichen = (p1, p2) =>
            {
                // The sequence number comparator uses the same null rule as the others above.
                if ((p1 == null) || (p2 == null))
                {
                    return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1;
                }

                //// Compare(x, y) gibt Folgendes zurück: 
                //// Kleiner als 0: x ist vor y in der Sortierreihenfolge.
                //// Null: x kommt am selben Platz in der gleichen Sortierreihenfolge vor wie y.
                //// Größer als 0: x ist nach y in der Sortierreihenfolge.

            string x = DateifolgeNummerWert(p1);
            // The numbers are compared as text, so only equal-length values order numerically. The
            // writer pads AG numbers to six digits, so "000009" precedes "000010"; an unpadded "9"
            // would instead follow "10".
            string y = DateifolgeNummerWert(p2);
            return String.Compare(x, y, StringComparison.OrdinalIgnoreCase) * (SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1);
        };

            /// <summary>Die statische Eigenschaft "UebertragungsartVergleichen".</summary>
            public static readonly Comparison<Protokoll.ProtokollEintrag> UebertragungsartVergleichen = (p1, p2) =>
            {
                // The transfer type comparator uses the same null rule as the others above.
                if ((p1 == null) || (p2 == null))
                {
                    return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1;
                }

                //// Compare(x, y) gibt Folgendes zurück: 
                //// Kleiner als 0: x ist vor y in der Sortierreihenfolge.
                //// Null: x kommt am selben Platz in der gleichen Sortierreihenfolge vor wie y.
                //// Größer als 0: x ist nach y in der Sortierreihenfolge.

            string x = UebertragungsArtWert(p1);
            // UebertragungsArtWert creates a UebertragungCore per call, so each comparison during
            // a sort builds two such objects.
            string y = UebertragungsArtWert(p2);
            return String.Compare(x, y, StringComparison.OrdinalIgnoreCase) * (SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1);
        };

            /// <summary>Die statische Eigenschaft "AbsenderVergleichen".</summary>
            public static readonly Comparison<Protokoll.ProtokollEintrag> AbsenderVergleichen = (p1, p2) =>
            {
                // The sender comparator uses the same null rule as the others above.
                if ((p1 == null) || (p2 == null))
                {
                    return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1;
                }

                //// Compare(x, y) gibt Folgendes zurück: 
                //// Kleiner als 0: x ist vor y in der Sortierreihenfolge.
                //// Null: x kommt am selben Platz in der gleichen Sortierreihenfolge vor wie y.
                //// Größer als 0: x ist nach y in der Sortierreihenfolge.

            string x = AbsenderWert(p1);
            // For incoming encrypted data with a receive step, AbsenderWert yields the receiving
            // user, so the sender column sorts by the counterpart of the delivery.
            string y = AbsenderWert(p2);
            return String.Compare(x, y, StringComparison.OrdinalIgnoreCase) * (SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1);
        };

            /// <summary>Die statische Eigenschaft "EmpfaengerVergleichen".</summary>
            public static readonly Comparison<Protokoll.ProtokollEintrag> EmpfaengerVergleichen = (p1, p2) =>
            {
                // The receiver comparator uses the same null rule as the others above.
                if ((p1 == null) || (p2 == null))
                {
                    return SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1;
                }

                //// Compare(x, y) gibt Folgendes zurück: 
                //// Kleiner als 0: x ist vor y in der Sortierreihenfolge.
                //// Null: x kommt am selben Platz in der gleichen Sortierreihenfolge vor wie y.
                //// Größer als 0: x ist nach y in der Sortierreihenfolge.

            string x = EmpfaengerWert(p1);
            // Mirrors the sender key: for incoming encrypted data with a receive step, the entry's
            // Id is used as receiver.
            string y = EmpfaengerWert(p2);
            return String.Compare(x, y, StringComparison.OrdinalIgnoreCase) * (SortierReihenFolge == SortierReihenFolgeEnum.Aufsteigend ? 1 : -1);
        };

            #endregion

            #region Properties
            /// <summary>Ruft die Eigenschaft "Version" ab oder legt diese fest.</summary>
            /// <value>Die Version des das Protokoll schreibenden Programms.</value>
            public string Version { get; set; }

            /// <summary>Ruft die Eigenschaft "Guid" ab oder legt diese fest.</summary>
            /// <value>Die GUID.</value>
            public string Guid { get; set; }

            /// <summary>Ruft die Eigenschaft "Aktion" ab oder legt diese fest.</summary>
            /// <value>Die Aktion.</value>
            public Konstanten.AktionEnum Aktion { get; set; }

            /// <summary>Ruft die Eigenschaft "Dateiname" ab oder legt diese fest.</summary>
            /// <value>Der Dateiname.</value>
            public string Dateiname { get; set; }

            /// <summary>Ruft die Eigenschaft "Dateipfad" ab oder legt diese fest.</summary>
            /// <value>Der Dateipfad.</value>
            public string Dateipfad { get; set; }

            /// <summary>Ruft die Eigenschaft "VerschluesselungsVerfahren" ab oder legt diese fest.</summary>
            /// <value>Das Verschlüsselungsverfahren.</value>
            public Crypt.VerschluesselungsverfahrenEnum VerschluesselungsVerfahren { get; set; }

            /// <summary>Ruft die Eigenschaft "DateiTyp" ab oder legt diese fest.</summary>
            /// <value>Der DateiTyp.</value>
            public Konstanten.DateiTypEnum DateiTyp { get; set; }

            /// <summary>Ruft die Eigenschaft "Zeitpunkt" ab oder legt diese fest.</summary>
            /// <value>Der Zeitpunkt.</value>
            public DateTime? Zeitpunkt { get; set; }

            /// <summary>Ruft die Eigenschaft "Id" ab oder legt diese fest.</summary>
            /// <value>Die ID.</value>
            public string Id { get; set; }

            /// <summary>Ruft die Eigenschaft "ZertifikatsVerzeichnis" ab oder legt diese fest.</summary>
            /// <value>Das Zertifikatsverzeichnis.</value>
            public string ZertifikatsVerzeichnis { get; set; }

            /// <summary>Ruft die Eigenschaft "AbsenderEigner" ab oder legt diese fest.</summary>
            /// <value>Der Absender-Eigner.</value>
            public string AbsenderEigner { get; set; }

            /// <summary>Ruft die Eigenschaft "AbsenderPhysikalisch" ab oder legt diese fest.</summary>
            /// <value>Der Absender physikalisch.</value>
            public string AbsenderPhysikalisch { get; set; }

            /// <summary>Ruft die Eigenschaft "EmpfaengerEmailAdresse" ab oder legt diese fest.</summary>
            /// <value>Die E-Mail-Addresse des Empfängers.</value>
            public string EmpfaengerEmailAdresse { get; set; }

            /// <summary>Ruft die Eigenschaft "EmpfaengerNutzer" ab oder legt diese fest.</summary>
            /// <value>Der Empfaenger Nutzer.</value>
            public string EmpfaengerNutzer { get; set; }

            /// <summary>Ruft die Eigenschaft "EmpfaengerPhysikalisch" ab oder legt diese fest.</summary>
            /// <value>Der Empfaenger physikalisch.</value>
            public string EmpfaengerPhysikalisch { get; set; }

            /// <summary>Ruft die Eigenschaft "Ausgabepfad" ab oder legt diese fest.</summary>
            /// <value>Der Ausgabepfad.</value>
            public string Ausgabepfad { get; set; }

            /// <summary>Ruft die Eigenschaft "DateifolgeNummerAg" ab oder legt diese fest.</summary>
            /// <value>Die Dateifolgenummer AG.</value>
            public string DateifolgeNummerAg { get; set; }

            /// <summary>Ruft die Eigenschaft "DateifolgeNummerDav" ab oder legt diese fest.</summary>
            /// <value>Die Dateifolgenummer DAV.</value>
            public string DateifolgeNummerDav { get; set; }

            /// <summary>Ruft die Eigenschaft "KassenArt" ab oder legt diese fest.</summary>
            /// <value>Die Kassenart.</value>
            public string KassenArt { get; set; }

            /// <summary>Ruft die Eigenschaft "VerfahrensKennung" ab oder legt diese fest.</summary>
            /// <value>Die Verfahrenskennung.</value>
            public string VerfahrensKennung { get; set; }

            /// <summary>Ruft die Eigenschaft "AktionErfolgreichAusgefuehrt" ab oder legt diese fest.</summary>
            /// <value>Wahr, wenn die Aktion/Ausführung erfolgreich, sonst falsch.</value>
            public bool AktionErfolgreichAusgefuehrt { get; set; }

            /// <summary>Ruft die Eigenschaft "Information" ab oder legt diese fest.</summary>
            /// <value>Die Information.</value>
            public string Information { get; set; }

            /// <summary>Ruft die Eigenschaft "UebertragungsArt" ab oder legt diese fest.</summary>
            /// <value>Die Art der Übertragung.</value>
            public UebertragungCore.UebertragungsArtEnum UebertragungsArt { get; set; }

            /// <summary>Ruft die Eigenschaft "eXTraServer" ab oder legt diese fest.</summary>
            /// <value>Der eXTra-Server.</value>
            public Konstanten.eXTra.eXTraServerTyp eXTraServer { get; set; }

            /// <summary>Ruft die Eigenschaft "Url" ab oder legt diese fest.</summary>
            /// <value>Der eXTra-Server, falls nicht verwendet, der Ausgabepfad.</value>
            public string Url { get; set; }

            /// <summary>Ruft die Eigenschaft "RequestId" ab oder legt diese fest.</summary>
            /// <value>Die RequestId.</value>
            public string RequestId { get; set; }

            /// <summary>Ruft die Eigenschaft "ResponseId" ab oder legt diese fest.</summary>
            /// <value>Die ResponseId.</value>
            public string ResponseId { get; set; }

            /// <summary>Ruft die Eigenschaft "ReportCode" ab oder legt diese fest.</summary>
            /// <value>Der ReportCode.</value>
            public string ReportCode { get; set; }

            /// <summary>Ruft die Eigenschaft "ReportText" ab oder legt diese fest.</summary>
            /// <value>Der ReportText.</value>
            public string ReportText { get; set; }

            /// <summary>Ruft die Eigenschaft "AuftragsNr" ab oder legt diese fest.</summary>
            /// <value>Die Auftragsnummer.</value>
            public string AuftragsNr { get; set; }

            /// <summary>Ruft die Eigenschaft "ArchivPfad" ab oder legt diese fest.</summary>
            /// <value>Das Archiv.</value>
            public string ArchivPfad { get; set; }

            /// <summary>Ruft die Eigenschaft "AktionsListe" ab oder legt diese fest.</summary>
            /// <value>Die Aktions-Liste.</value>
            public List<AktionsEintrag> AktionsListe { get; internal set; }

            /// <summary>Ruft die Eigenschaft "StatusabfrageListe" ab oder legt diese fest.</summary>
            /// <value>Die Statusabfrage-Liste.</value>
            public List<StatusabfrageEintrag> StatusabfrageListe { get; set; }

            /// <summary>Ruft die Eigenschaft "VerarbeitungsBestaetigung" ab oder legt diese fest.</summary>
            /// <value>Wahr, wenn die Verarbeitung bestätigt wurde, sonst falsch.</value>
            public bool VerarbeitungsBestaetigung { get; set; }

            /// <summary>Ruft die Eigenschaft "Gefiltert" ab oder legt diese fest.</summary>
            /// <value>Wahr, wenn die Verarbeitung nach einem bestimmten Criterium gefilter wurde, sonst falsch.</value>
            public bool Gefiltert { get; set; }
            #endregion

            #region Methods

            /// <summary>Gibt einen 32-Bit-Ganzzahlwert mit Vorzeichen zurück, der festlegt, ob diese Instanz eine 
            /// angegebene Instanz in der Sortierreihenfolge vorangestellt, nachfolgt oder in der gleichen 
            /// Position wie diese Instanz ist.</summary>
            /// <param name="other">Ein Objekt, das mit dieser Instanz verglichen werden soll.</param>
            /// <returns>Ein 32-Bit-Ganzzahlwert mit Vorzeichen, der anzeigt, ob diese Instanz einer 
            ///   angegebenen Instanz in der Sortierreihenfolge vorangestellt ist, nachfolgt oder in der 
            ///   gleichen Position wie diese Instanz ist.<br />
            /// Kleiner als null; diese Instanz kommt vor <paramref name="other" /> in der Sortierreihenfolge.<br />
            /// Zero; Diese Instanz kommt an der gleichen Stelle in der Sortierreihenfolge wie <paramref name="other" /> vor.<br />
            /// Größer als null; Diese Instanz folgt <paramref name="other" /> in der Sortierreihenfolge.<br />
            /// </returns>
            public int CompareTo(ProtokollEintrag other)
            {
                // Orders by Guid text only, ordinally and case-sensitively, ignoring
                // SortierReihenFolge and all timestamps. other must not be null because its Guid
                // is read directly.
                return string.Compare(this.Guid, other.Guid, StringComparison.Ordinal);
            }

            /// <summary>Prüft den Zeitpunkt, inklusive Übertragen/Quittungsabholung.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <param name="aktionErfolgreich">Die aktion erfolgreich.</param>
            /// <param name="information">Die Information.</param>
            /// <returns>Der Zeitpunkt; sonst null, wenn nicht ermittelbar.</returns>
            public static DateTime? PruefZeitpunkt(ProtokollEintrag protokollEintrag, out AktionErfolgreichEnum aktionErfolgreich, out string information)
            {
                // The defaults Ignorieren and empty text make the OderFehlermeldung wrapper return
                // an empty string whenever no suitable action is found or the entry is null.
                aktionErfolgreich = AktionErfolgreichEnum.Ignorieren;
                information = string.Empty;
                if (protokollEintrag == null)
                {
                    return null;
                }

                // Incoming delivery types prefer the newest check step and fall back to the newest
                // decrypt or receive step; all other types prefer the newest check step and fall
                // back to the first action.
                if ((protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.NutzdatenEncDav) ||
                    (protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.TechErrRückAg))
                {
                    if (protokollEintrag.AktionsListe != null)
                    {
                        // Scanning from the end yields the most recent action of that kind,
                        // because new Aktion elements are appended to the entry and read back in
                        // document order.
                        for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                        {
                            AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                            if (aktionsEintrag.Aktion == Konstanten.AktionEnum.Pruefen)
                            {
                                aktionErfolgreich = aktionsEintrag.AktionErfolgreichAusgefuehrt ? AktionErfolgreichEnum.Erfolgreich : AktionErfolgreichEnum.FehlGeschlagen;
                                information = aktionsEintrag.Information;
                                return aktionsEintrag.Zeitpunkt;
                            }
                        }

                        // This loop is reached only when no check step exists, so the decrypt or
                        // receive step stands in for the check time.
                        for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                        {
                            AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                            if ((aktionsEintrag.Aktion == Konstanten.AktionEnum.VerEntschluesseln) ||
                                (aktionsEintrag.Aktion == Konstanten.AktionEnum.EmpfangeDatenlieferungAg))
                            {
                                // A technical error return is reported as failed whatever the
                                // action's own flag says; other types take the flag of the found
                                // action.
                                aktionErfolgreich = protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.TechErrRückAg
                                    ? AktionErfolgreichEnum.FehlGeschlagen
                                    : aktionsEintrag.AktionErfolgreichAusgefuehrt
                                        ? AktionErfolgreichEnum.Erfolgreich
                                        : AktionErfolgreichEnum.FehlGeschlagen;
                                information = aktionsEintrag.Information;
                                return aktionsEintrag.Zeitpunkt;
                            }
                        }
                    }
                }
                else
                {
                    // Non-incoming types use the same newest-check-step rule; without one, the
                    // first recorded action supplies the time and the result.
                    if (protokollEintrag.AktionsListe != null)
                    {
                        for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                        {
                            AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                            if (aktionsEintrag.Aktion == Konstanten.AktionEnum.Pruefen)
                            {
                                aktionErfolgreich = aktionsEintrag.AktionErfolgreichAusgefuehrt ? AktionErfolgreichEnum.Erfolgreich : AktionErfolgreichEnum.FehlGeschlagen;
                                information = aktionsEintrag.Information;
                                return aktionsEintrag.Zeitpunkt;
                            }
                        }

                        // Status queries, receipts and orders count as successful from their first
                        // action regardless of its flag; every other type takes that action's
                        // flag.
                        if ((protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.Statusabfrage) ||
                            (protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.Quittung) ||
                            (protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.Auftrag))
                        {
                            aktionErfolgreich = AktionErfolgreichEnum.Erfolgreich;
                        }
                        else
                        {
                            // Index 0 assumes a non-empty list whenever the list exists;
                            // ProtokolleintragFuellen creates the list only when it adds an
                            // action.
                            aktionErfolgreich = protokollEintrag.AktionsListe[0].AktionErfolgreichAusgefuehrt ? AktionErfolgreichEnum.Erfolgreich : AktionErfolgreichEnum.FehlGeschlagen;
                        }

                        // The first action's Information becomes the message and its time the
                        // check time, so for these types the earliest recorded step stands for the
                        // check.
                        information = protokollEintrag.AktionsListe[0].Information;
                        return protokollEintrag.AktionsListe[0].Zeitpunkt;
                    }
                }

                // Reached for a missing action list, or for incoming types with none of the wanted
                // actions, leaving the outputs at Ignorieren and empty.
                return null;
            }

            /// <summary>Prüft den Zeitpunkt und liefert einen lesbaren String im Format "dd.MM.yyyy HH:mm:ss" wieder,
            /// oder eine Fehlermeldung wenn der Zugriff fehlgeschlagen ist.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <returns>Der Zeitpunkt im Format "dd.MM.yyyy HH:mm:ss"; 
            /// eine Fehlermeldung wenn der Zugriff fehlgeschlagen ist.</returns>
            public static string PruefZeitpunktOderFehlermeldung(ProtokollEintrag protokollEintrag)
            {
                AktionErfolgreichEnum aktionErfolgreichEnum;
                string fehlerMeldung;
                DateTime? zeitPunkt = PruefZeitpunkt(protokollEintrag, out aktionErfolgreichEnum, out fehlerMeldung);

                // Success yields the formatted time, failure yields the stored message in place of
                // the time, and Ignorieren or any other value yields an empty string.
                switch (aktionErfolgreichEnum)
                {
                    case AktionErfolgreichEnum.Erfolgreich:
                        // A null time with a success result formats as an empty string, since
                        // string.Format writes null arguments as empty.
                        return string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", zeitPunkt);

                    case AktionErfolgreichEnum.FehlGeschlagen:
                        return fehlerMeldung;
                }

                return string.Empty;
            }

            /// <summary>Prüft den Zeitpunkt für das Verschlüsseln/Entschlüsseln.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <param name="aktionErfolgreich">Die aktion erfolgreich.</param>
            /// <param name="information">Die Information.</param>
            /// <returns>Der Zeitpunkt; sonst null, wenn nicht ermittelbar.</returns>
            public static DateTime? VerEntschluesselnZeitpunkt(ProtokollEintrag protokollEintrag, out AktionErfolgreichEnum aktionErfolgreich, out string information)
            {
                // The outputs start at Ignorieren and empty, so a null entry or a type without a
                // matching action returns null with nothing to display.
                aktionErfolgreich = AktionErfolgreichEnum.Ignorieren;
                information = string.Empty;
                if (protokollEintrag == null)
                {
                    return null;
                }

                // Receipts and status queries report success up front, and their encryption column
                // shows the newest transfer time. If no transfer step exists, the result stays
                // successful with a null time, which the wrapper shows as empty text.
                if (protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.Quittung ||
                    protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.Statusabfrage)
                {
                    aktionErfolgreich = AktionErfolgreichEnum.Erfolgreich;
                    information = string.Empty;

                    if (protokollEintrag.AktionsListe != null)
                    {
                        for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                        {
                            AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                            if (aktionsEintrag.Aktion == Konstanten.AktionEnum.Uebertrage)
                            {
                                return aktionsEintrag.Zeitpunkt;
                            }
                        }
                    }
                }
                else if (protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.Auftrag)
                {
                    // Orders likewise report success before the search, and use the newest
                    // create-order step as their time.
                    aktionErfolgreich = AktionErfolgreichEnum.Erfolgreich;
                    information = string.Empty;

                    if (protokollEintrag.AktionsListe != null)
                    {
                        for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                        {
                            AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                            if (aktionsEintrag.Aktion == Konstanten.AktionEnum.ErzeugeAuftrag)
                            {
                                return aktionsEintrag.Zeitpunkt;
                            }
                        }
                    }
                }
                else
                {
                    // Data files take both the time and the success flag from the newest encrypt
                    // or decrypt step, together with that step's Information as message.
                    if (protokollEintrag.AktionsListe != null)
                    {
                        for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                        {
                            AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                            if (aktionsEintrag.Aktion == Konstanten.AktionEnum.Verschluesseln ||
                                aktionsEintrag.Aktion == Konstanten.AktionEnum.VerEntschluesseln)
                            {
                                aktionErfolgreich = aktionsEintrag.AktionErfolgreichAusgefuehrt ? AktionErfolgreichEnum.Erfolgreich : AktionErfolgreichEnum.FehlGeschlagen;
                                information = aktionsEintrag.Information;
                                return aktionsEintrag.Zeitpunkt;
                            }
                        }
                    }
                }

                // Null here means a data file without an encrypt or decrypt step, or a missing
                // action list.
                return null;
            }

            /// <summary>Prüft den Verschlüsseln/Entschlüsseln Zeitpunkt und liefert einen lesbaren String im Format
            /// "dd.MM.yyyy HH:mm:ss" wieder, oder eine Fehlermeldung wenn der Zugriff fehlgeschlagen ist.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <returns>Der Verschlüsseln/Entschlüsseln Zeitpunkt im Format "dd.MM.yyyy HH:mm:ss";
            /// eine Fehlermeldung wenn der Zugriff fehlgeschlagen ist.</returns>
            public static string VerEntschluesselnZeitpunktOderFehlermeldung(ProtokollEintrag protokollEintrag)
            {
                AktionErfolgreichEnum aktionErfolgreichEnum;
                string fehlerMeldung;
                DateTime? zeitPunkt = VerEntschluesselnZeitpunkt(protokollEintrag, out aktionErfolgreichEnum, out fehlerMeldung);

                // Maps the result exactly like PruefZeitpunktOderFehlermeldung; TechnischerFehler
                // cannot come from VerEntschluesselnZeitpunkt.
                switch (aktionErfolgreichEnum)
                {
                    case AktionErfolgreichEnum.Erfolgreich:
                        return string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", zeitPunkt);

                    case AktionErfolgreichEnum.FehlGeschlagen:
                        return fehlerMeldung;
                }

                return string.Empty;
            }

            /// <summary>Prüft den Zeitpunkt inkl. des Übertragungszeitpunkts.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <param name="aktionErfolgreich">Die erfolgreiche Aktion.</param>
            /// <param name="information">Die Information.</param>
            /// <returns>Der Zeitpunkt; sonst null, wenn nicht ermittelbar.</returns>
            public static DateTime? UebertragenZeitpunkt(ProtokollEintrag protokollEintrag, out AktionErfolgreichEnum aktionErfolgreich, out string information)
            {
                // Four branches by file type follow, each choosing its own transfer-like action
                // and building a message when the action carries no Information.
                aktionErfolgreich = AktionErfolgreichEnum.Ignorieren;
                information = string.Empty;
                if (protokollEintrag == null)
                {
                    return null;
                }

                // Orders use the newest create, fetch or receive order step.
                if (protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.Auftrag)
                {
                    if (protokollEintrag.AktionsListe != null)
                    {
                        for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                        {
                            AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                            if (aktionsEintrag.Aktion == Konstanten.AktionEnum.ErzeugeAuftrag ||
                                aktionsEintrag.Aktion == Konstanten.AktionEnum.HoleAuftragsDatei ||
                                aktionsEintrag.Aktion == Konstanten.AktionEnum.EmpfangeAuftragsDatei)
                            {
                                aktionErfolgreich = aktionsEintrag.AktionErfolgreichAusgefuehrt
                                    ? AktionErfolgreichEnum.Erfolgreich
                                    : AktionErfolgreichEnum.FehlGeschlagen;
                                information = aktionsEintrag.Information;
                                // Without Information, the report text stands in, with the code
                                // appended when present. Example: ReportText "abgelehnt" and
                                // ReportCode "E1" give "abgelehnt (Code E1)".
                                if (string.IsNullOrEmpty(information) && !string.IsNullOrEmpty(aktionsEintrag.ReportText))
                                {
                                    information = aktionsEintrag.ReportText;
                                    if (!string.IsNullOrEmpty(aktionsEintrag.ReportCode))
                                    {
                                        information += string.Format(StringHelper.FormatProvider, " (Code {0})", aktionsEintrag.ReportCode);
                                    }
                                }

                                return aktionsEintrag.Zeitpunkt;
                            }
                        }
                    }
                }
                else if (protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.NutzdatenEncDav ||
                         protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.TechErrRückAg)
                {
                    // Incoming delivery types use the newest receive step as their transfer time.
                    if (protokollEintrag.AktionsListe != null)
                    {
                        for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                        {
                            AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                            if (aktionsEintrag.Aktion == Konstanten.AktionEnum.EmpfangeDatenlieferungAg)
                            {
                                aktionErfolgreich = aktionsEintrag.AktionErfolgreichAusgefuehrt
                                    ? AktionErfolgreichEnum.Erfolgreich
                                    : AktionErfolgreichEnum.FehlGeschlagen;
                                information = aktionsEintrag.Information;
                                // The fallback message has two lines: the server label followed by
                                // " (url)" when a URL exists, then the report text followed by "
                                // Code " and the report code.
                                if (string.IsNullOrEmpty(information) && !string.IsNullOrEmpty(aktionsEintrag.ReportText))
                                {
                                    information += string.Format(StringHelper.FormatProvider, "{0}{1}{2}{3} Code {4}",
                                                                 Konstanten.eXTra.GetExtraServerBezeichnung(aktionsEintrag.eXTraServer),
                                                                 !string.IsNullOrEmpty(aktionsEintrag.Url) ? string.Format(" ({0})", aktionsEintrag.Url) : string.Empty,
                                                                 Environment.NewLine,
                                                                 aktionsEintrag.ReportText,
                                                                 aktionsEintrag.ReportCode);
                                }

                                return aktionsEintrag.Zeitpunkt;
                            }
                        }
                    }
                }
                else if (protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.Statusabfrage)
                {
                    // Status queries use the newest transfer step for time and success.
                    if (protokollEintrag.AktionsListe != null)
                    {
                        for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                        {
                            AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                            if (aktionsEintrag.Aktion == Konstanten.AktionEnum.Uebertrage)
                            {
                                aktionErfolgreich = aktionsEintrag.AktionErfolgreichAusgefuehrt
                                    ? AktionErfolgreichEnum.Erfolgreich
                                    : AktionErfolgreichEnum.FehlGeschlagen;
                                information = aktionsEintrag.Information;

                                // When the transfer step has no Information, one block per status
                                // query with report text is joined, with line breaks between
                                // blocks.
                                if (string.IsNullOrEmpty(information) && (protokollEintrag.StatusabfrageListe != null))
                                {
                                    // The queries are walked from last to first, so the newest
                                    // query's block appears first in the message.
                                    for (int j = protokollEintrag.StatusabfrageListe.Count - 1; j >= 0; j--)
                                    {
                                        StatusabfrageEintrag statusabfrageEintrag = protokollEintrag.StatusabfrageListe[j];
                                        if (!string.IsNullOrEmpty(statusabfrageEintrag.ReportText))
                                        {
                                            if (!string.IsNullOrEmpty(information))
                                            {
                                                information += Environment.NewLine;
                                            }

                                            // Each block is the server label and optional "
                                            // (url)", a line break, then the quoted procedure, the
                                            // report text and " Code " with the code.
                                            information += string.Format(StringHelper.FormatProvider, "{0}{1}{2}\"{3}\" {4} Code {5}",
                                                                         Konstanten.eXTra.GetExtraServerBezeichnung(statusabfrageEintrag.eXTraServer),
                                                                         !string.IsNullOrEmpty(statusabfrageEintrag.Url) ? string.Format(" ({0})", statusabfrageEintrag.Url) : string.Empty,
                                                                         Environment.NewLine,
                                                                         statusabfrageEintrag.Verfahren,
                                                                         statusabfrageEintrag.ReportText,
                                                                         statusabfrageEintrag.ReportCode);
                                        }
                                    }
                                }

                                return aktionsEintrag.Zeitpunkt;
                            }
                        }
                    }
                }
                else
                {
                    // Outgoing data files use the newest transfer or send step and then look for a
                    // later technical error.
                    if (protokollEintrag.AktionsListe != null)
                    {
                        DateTime? zeitPunkt = null;
                        // pos stays 0 when no transfer or send step exists, so the error search
                        // below then covers the whole list while the returned time stays null.
                        int pos = 0;
                        for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                        {
                            AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                            if (aktionsEintrag.Aktion == Konstanten.AktionEnum.Uebertrage ||
                                aktionsEintrag.Aktion == Konstanten.AktionEnum.Versende)
                            {
                                aktionErfolgreich = aktionsEintrag.AktionErfolgreichAusgefuehrt
                                    ? AktionErfolgreichEnum.Erfolgreich
                                    : AktionErfolgreichEnum.FehlGeschlagen;
                                information = aktionsEintrag.Information;
                                // The report fallback matches the incoming case; when there is no
                                // report text either, the receiver's e-mail address serves as
                                // message.
                                if (string.IsNullOrEmpty(information) && !string.IsNullOrEmpty(aktionsEintrag.ReportText))
                                {
                                    information += string.Format(StringHelper.FormatProvider, "{0}{1}{2}{3} Code {4}",
                                                                 Konstanten.eXTra.GetExtraServerBezeichnung(aktionsEintrag.eXTraServer),
                                                                 !string.IsNullOrEmpty(aktionsEintrag.Url) ? string.Format(" ({0})", aktionsEintrag.Url) : string.Empty,
                                                                 Environment.NewLine,
                                                                 aktionsEintrag.ReportText,
                                                                 aktionsEintrag.ReportCode);
                                }
                                else if (string.IsNullOrEmpty(information) && !string.IsNullOrEmpty(aktionsEintrag.EmpfaengerEmailAdresse))
                                {
                                    information += string.Format(StringHelper.FormatProvider, "Empfänger E-Mail-Adresse: {0}", aktionsEintrag.EmpfaengerEmailAdresse);
                                }

                                // The chosen step's index is kept so the next loop inspects only
                                // actions stored at or after it.
                                zeitPunkt = aktionsEintrag.Zeitpunkt;
                                pos = i;
                                break;
                            }
                        }

                        // Finds the newest EmpfangeSendebestaetigungTr action at or after the
                        // transfer step. SetTechnischerFehler writes such actions onto the
                        // outgoing data entry when a technical error return arrives.
                        for (int i = protokollEintrag.AktionsListe.Count - 1; i >= pos; i--)
                        {
                            AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                            if (aktionsEintrag.Aktion == Konstanten.AktionEnum.EmpfangeSendebestaetigungTr)
                            {
                                // TechnischerFehler overrides the transfer's own result, and the
                                // message gains the error's timestamp on its own line after any
                                // existing text.
                                aktionErfolgreich = AktionErfolgreichEnum.TechnischerFehler;
                                if (!string.IsNullOrEmpty(information))
                                {
                                    information += Environment.NewLine;
                                }

                                information += string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}{1}", aktionsEintrag.Zeitpunkt, Environment.NewLine);

                                // Only when the error action has no Information but does have
                                // report text is the server and report block appended; otherwise
                                // the message ends after the timestamp line.
                                if (!string.IsNullOrEmpty(aktionsEintrag.Information) ||
                                    string.IsNullOrEmpty(aktionsEintrag.ReportText))
                                {
                                    break;
                                }

                                information += string.Format(StringHelper.FormatProvider, "{0}{1}{2}{3} Code {4}",
                                                             Konstanten.eXTra.GetExtraServerBezeichnung(aktionsEintrag.eXTraServer),
                                                             !string.IsNullOrEmpty(aktionsEintrag.Url) ? string.Format(" ({0})", aktionsEintrag.Url) : string.Empty,
                                                             Environment.NewLine,
                                                             aktionsEintrag.ReportText,
                                                             aktionsEintrag.ReportCode);

                                break;
                            }
                        }

                        // Returns the time of the transfer step, not of the error, so sorting and
                        // display keep the transfer time even when an error was recorded.
                        return zeitPunkt;
                    }
                }

                return null;
            }

            /// <summary>Prüft den Übertragungs-Zeitpunkt und liefert einen lesbaren String im Format "dd.MM.yyyy HH:mm:ss" wieder,
            /// oder eine Fehlermeldung falls der Zugriff fehlgeschlagen ist.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <returns>Der Übertragungs-Zeitpunkt im Format "dd.MM.yyyy HH:mm:ss"; 
            /// eine Fehlermeldung falls der Zugriff fehlgeschlagen ist.</returns>
            public static string UebertragenZeitpunktOderFehlermeldung(ProtokollEintrag protokollEintrag)
            {
                AktionErfolgreichEnum aktionErfolgreichEnum;
                string fehlerMeldung;
                DateTime? zeitPunkt = UebertragenZeitpunkt(protokollEintrag, out aktionErfolgreichEnum, out fehlerMeldung);

                // A technical error shows the transfer time like a success; only a plain failure
                // replaces the time with the message.
                switch (aktionErfolgreichEnum)
                {
                    case AktionErfolgreichEnum.Erfolgreich:
                    case AktionErfolgreichEnum.TechnischerFehler:
                        return string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", zeitPunkt);

                    case AktionErfolgreichEnum.FehlGeschlagen:
                        return fehlerMeldung;
                }

                return string.Empty;
            }

            /// <summary>Prüft den Löschauftrag-Zeitpunkt.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <param name="aktionErfolgreich">Die erfolgreiche Aktion.</param>
            /// <param name="information">Die Information.</param>
            /// <returns>Der Löschauftrag-Zeitpunkt; sonst null, wenn nicht ermittelbar.</returns>
            public static DateTime? LoeschAuftragZeitpunkt(ProtokollEintrag protokollEintrag, out AktionErfolgreichEnum aktionErfolgreich, out string information)
            {
                aktionErfolgreich = AktionErfolgreichEnum.Ignorieren;
                information = string.Empty;
                // Only unencrypted outgoing AG data has a receipt time; every other type returns
                // null with Ignorieren.
                if ((protokollEintrag == null) ||
                    (protokollEintrag.DateiTyp != Konstanten.DateiTypEnum.NutzdatenAgUnverschl))
                {
                    return null;
                }

                if (protokollEintrag.AktionsListe != null)
                {
                    for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                    {
                        AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                        // SetExtraQuittung stores this action on the data entry when the matching
                        // receipt is transferred, so its time is when that receipt was logged.
                        if (aktionsEintrag.Aktion == Konstanten.AktionEnum.EmpfangeQuittungsdatei)
                        {
                            aktionErfolgreich = aktionsEintrag.AktionErfolgreichAusgefuehrt ? AktionErfolgreichEnum.Erfolgreich : AktionErfolgreichEnum.FehlGeschlagen;
                            information = aktionsEintrag.Information;
                            return aktionsEintrag.Zeitpunkt;
                        }
                    }
                }

                return null;
            }

            /// <summary>Prüft den Löschauftrag-Zeitpunkt und liefert einen lesbaren String im Format "dd.MM.yyyy HH:mm:ss" wieder,
            /// oder eine Fehlermeldung wenn der Zugriff fehlgeschlagen ist.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <returns>Der Löschauftrag-Zeitpunkt im Format "dd.MM.yyyy HH:mm:ss"; 
            /// eine Fehlermeldung wenn der Zugriff fehlgeschlagen ist.</returns>
            public static string LoeschAuftragZeitpunktOderFehlermeldung(ProtokollEintrag protokollEintrag)
            {
                AktionErfolgreichEnum aktionErfolgreichEnum;
                string fehlerMeldung;
                DateTime? zeitPunkt = LoeschAuftragZeitpunkt(protokollEintrag, out aktionErfolgreichEnum, out fehlerMeldung);

                switch (aktionErfolgreichEnum)
                {
                    case AktionErfolgreichEnum.Erfolgreich:
                        return string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", zeitPunkt);

                    case AktionErfolgreichEnum.FehlGeschlagen:
                        return fehlerMeldung;
                }

                return string.Empty;
            }

            /// <summary>Prüft den Verarbeitungsbestätigung-Zeitpunkt.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <param name="aktionErfolgreich">Die erfolgreiche Aktion.</param>
            /// <param name="information">Die Information.</param>
            /// <returns>Der Verarbeitungsbestätigung-Zeitpunkt; sonst null, wenn nicht ermittelbar.</returns>
            public static DateTime? VerarbeitungsBestaetigungZeitpunkt(ProtokollEintrag protokollEintrag, out AktionErfolgreichEnum aktionErfolgreich, out string information)
            {
                aktionErfolgreich = AktionErfolgreichEnum.Ignorieren;
                information = string.Empty;
                // Same type restriction as for the receipt time: only unencrypted outgoing AG data
                // can carry a processing confirmation.
                if ((protokollEintrag == null) ||
                    (protokollEintrag.DateiTyp != Konstanten.DateiTypEnum.NutzdatenAgUnverschl))
                {
                    return null;
                }

                if (protokollEintrag.AktionsListe != null)
                {
                    for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                    {
                        AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                        // SetVerarbeitungsBestaetigung adds this action when an incoming delivery
                        // matches the data entry, and always flags it as successful.
                        if (aktionsEintrag.Aktion == Konstanten.AktionEnum.VerarbeitungsBestaetigung)
                        {
                            // The result is success without reading the action's flag, matching
                            // how the action is written.
                            aktionErfolgreich = AktionErfolgreichEnum.Erfolgreich;
                            information = aktionsEintrag.Information;
                            return aktionsEintrag.Zeitpunkt;
                        }
                    }
                }

                return null;
            }

            /// <summary>Prüft den Verarbeitungsbestätigung-Zeitpunkt und liefert einen lesbaren String im Format "dd.MM.yyyy HH:mm:ss" wieder,
            /// oder eine Fehlermeldung wenn der Zugriff fehlgeschlagen ist.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <returns>Der Verarbeitungsbestätigung-Zeitpunkt im Format "dd.MM.yyyy HH:mm:ss"; 
            /// eine Fehlermeldung wenn der Zugriff fehlgeschlagen ist.</returns>
            public static string VerarbeitungsBestaetigungOderFehlermeldung(ProtokollEintrag protokollEintrag)
            {
                AktionErfolgreichEnum aktionErfolgreichEnum;
                string fehlerMeldung;
                DateTime? zeitPunkt = VerarbeitungsBestaetigungZeitpunkt(protokollEintrag, out aktionErfolgreichEnum, out fehlerMeldung);

                switch (aktionErfolgreichEnum)
                {
                    case AktionErfolgreichEnum.Erfolgreich:
                        return string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", zeitPunkt);

                    case AktionErfolgreichEnum.FehlGeschlagen:
                        return fehlerMeldung;
                }

                return string.Empty;
            }

            /// <summary>Liefert den Dateifolgenummern-Wert.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <returns>Der Dateifolgenummern-Wert.</returns>
            public static string DateifolgeNummerWert(ProtokollEintrag protokollEintrag)
            {
                // The entry must not be null, since DateiTyp is read directly; the comparators
                // check for null before calling.
                switch (protokollEintrag.DateiTyp)
                {
                    case Konstanten.DateiTypEnum.NutzdatenAgUnverschl:
                    case Konstanten.DateiTypEnum.NutzdatenAgVerschl:
                        {
                            return protokollEintrag.DateifolgeNummerAg;
                        }

                    // Incoming types read the number from the first receive step, searching from
                    // the start: the DAV number for encrypted data and the AG number for technical
                    // error returns.
                    case Konstanten.DateiTypEnum.NutzdatenEncDav:
                    case Konstanten.DateiTypEnum.TechErrRückAg:
                        {
                            if (protokollEintrag.AktionsListe != null)
                            {
                                foreach (AktionsEintrag aktionsEintrag in protokollEintrag.AktionsListe)
                                {
                                    if (aktionsEintrag.Aktion == Konstanten.AktionEnum.EmpfangeDatenlieferungAg)
                                    {
                                        return protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.NutzdatenEncDav
                                                   ? aktionsEintrag.DateifolgeNummerDav
                                                   : aktionsEintrag.DateifolgeNummerAg;
                                    }
                                }
                            }

                            // Without a receive step, control leaves the switch and the method
                            // returns an empty string.
                            break;
                        }
                    // Receipt records carry their own DAV number at entry level.
                    case Konstanten.DateiTypEnum.Quittungssatz:
                        {
                            return protokollEintrag.DateifolgeNummerDav;
                        }

                    case Konstanten.DateiTypEnum.Quittung:
                    case Konstanten.DateiTypEnum.Auftrag:
                    case Konstanten.DateiTypEnum.Statusabfrage:
                    case Konstanten.DateiTypEnum.VerarbeitungsBestätigung:
                    case Konstanten.DateiTypEnum.Löschauftrag:
                        {
                            return string.Empty;
                        }
                }

                return string.Empty;
            }

            /// <summary>Liefert den Dateinamen-Wert.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <returns>Der Dateinamen-Wert.</returns>
            public static string DateinamenWert(ProtokollEintrag protokollEintrag)
            {
                // Receipts and status queries get fixed labels; every other type, including
                // unknown ones, returns the stored file name, which may be null.
                if (protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.Quittung)
                {
                    return "Quittung";
                }

                if (protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.Statusabfrage)
                {
                    return "Statusabfrage";
                }

                return protokollEintrag.Dateiname;
            }

            /// <summary>Liefert den Kassenart-Wert.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <returns>Der der Kassenart-Wert.</returns>
            public static string KassenartWert(ProtokollEintrag protokollEintrag)
            {
                // Data-carrying types return the stored Kassenart, which ProtokolleintragFuellen
                // sets to "Sonstige" when the element is missing.
                switch (protokollEintrag.DateiTyp)
                {
                    case Konstanten.DateiTypEnum.NutzdatenAgUnverschl:
                    case Konstanten.DateiTypEnum.NutzdatenAgVerschl:
                    case Konstanten.DateiTypEnum.NutzdatenEncDav:
                    case Konstanten.DateiTypEnum.Quittungssatz:
                    case Konstanten.DateiTypEnum.VerarbeitungsBestätigung:
                    case Konstanten.DateiTypEnum.Löschauftrag:
                    case Konstanten.DateiTypEnum.TechErrRückAg:
                        {
                            return protokollEintrag.KassenArt;
                        }

                    // Receipts and status queries share one fixed label, and orders get another,
                    // so each group sorts together.
                    case Konstanten.DateiTypEnum.Quittung:
                    case Konstanten.DateiTypEnum.Statusabfrage:
                        {
                            return "KomServer";
                        }

                    case Konstanten.DateiTypEnum.Auftrag:
                        {
                            return "TrustCenter";
                        }
                }

                return string.Empty;
            }

            /// <summary>Liefert den Absender-Wert.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <returns>Der Absender-Wert.</returns>
            public static string AbsenderWert(ProtokollEintrag protokollEintrag)
            {
                // Outgoing types and receipts use the owner sender; delete orders, status queries
                // and processing confirmations show no sender.
                switch (protokollEintrag.DateiTyp)
                {
                    case Konstanten.DateiTypEnum.NutzdatenAgUnverschl:
                    case Konstanten.DateiTypEnum.NutzdatenAgVerschl:
                    case Konstanten.DateiTypEnum.Quittungssatz:
                    case Konstanten.DateiTypEnum.TechErrRückAg:
                    case Konstanten.DateiTypEnum.Quittung:
                        {
                            return protokollEintrag.AbsenderEigner;
                        }

                    // Incoming encrypted data is shown with its receiving user as sender once a
                    // receive step exists; before that, the owner sender is used.
                    case Konstanten.DateiTypEnum.NutzdatenEncDav:
                        {
                            if (protokollEintrag.AktionsListe != null)
                            {
                                for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                                {
                                    AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                                    if (aktionsEintrag.Aktion == Konstanten.AktionEnum.EmpfangeDatenlieferungAg)
                                    {
                                        return protokollEintrag.EmpfaengerNutzer;
                                    }
                                }
                            }

                            return protokollEintrag.AbsenderEigner;
                        }
                    case Konstanten.DateiTypEnum.Löschauftrag:
                    case Konstanten.DateiTypEnum.Statusabfrage:
                    case Konstanten.DateiTypEnum.VerarbeitungsBestätigung:
                        {
                            return string.Empty;
                        }
                    // Orders show their Id in the sender column.
                    case Konstanten.DateiTypEnum.Auftrag:
                        {
                            return protokollEintrag.Id;
                        }
                }

                return string.Empty;
            }

            /// <summary>Liefert den Empfänger-Wert.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <returns>Der Empfänger-Wert.</returns>
            public static string EmpfaengerWert(ProtokollEintrag protokollEintrag)
            {
                // Mirror of AbsenderWert: most outgoing types and receipts show the receiving
                // user.
                switch (protokollEintrag.DateiTyp)
                {
                    case Konstanten.DateiTypEnum.NutzdatenAgUnverschl:
                    case Konstanten.DateiTypEnum.NutzdatenAgVerschl:
                    case Konstanten.DateiTypEnum.Quittungssatz:
                    case Konstanten.DateiTypEnum.TechErrRückAg:
                    case Konstanten.DateiTypEnum.Quittung:
                        {
                            return protokollEintrag.EmpfaengerNutzer;
                        }

                    // Once a receive step exists, incoming encrypted data shows its Id as
                    // receiver, swapping the two roles compared with AbsenderWert.
                    case Konstanten.DateiTypEnum.NutzdatenEncDav:
                        {
                            if (protokollEintrag.AktionsListe != null)
                            {
                                for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                                {
                                    AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                                    if (aktionsEintrag.Aktion == Konstanten.AktionEnum.EmpfangeDatenlieferungAg)
                                    {
                                        return protokollEintrag.Id;
                                    }
                                }
                            }

                            return protokollEintrag.EmpfaengerNutzer;
                        }
                    case Konstanten.DateiTypEnum.Löschauftrag:
                    case Konstanten.DateiTypEnum.Statusabfrage:
                    case Konstanten.DateiTypEnum.VerarbeitungsBestätigung:
                    case Konstanten.DateiTypEnum.Auftrag:
                        {
                            return string.Empty;
                        }
                }

                return string.Empty;
            }

            /// <summary>Liefert den UebertragungsArt-Wert.</summary>
            /// <param name="protokollEintrag">Der Protokolleintrag.</param>
            /// <returns>Der UebertragungsArt-Wert.</returns>
            public static string UebertragungsArtWert(ProtokollEintrag protokollEintrag)
            {
                // The newest transfer, send or receive step decides the short label; entries
                // without such a step return an empty string.
                if (protokollEintrag.AktionsListe != null)
                {
                    for (int i = protokollEintrag.AktionsListe.Count - 1; i >= 0; i--)
                    {
                        AktionsEintrag aktionsEintrag = protokollEintrag.AktionsListe[i];
                        if (aktionsEintrag.Aktion == Konstanten.AktionEnum.Uebertrage ||
                            aktionsEintrag.Aktion == Konstanten.AktionEnum.Versende ||
                            aktionsEintrag.Aktion == Konstanten.AktionEnum.EmpfangeDatenlieferungAg)
                        {
                            // The short label comes from UebertragungCore for the transfer type
                            // stored on that action, not for the entry-level UebertragungsArt.
                            return new UebertragungCore().UebertragungsartKurzBezeichnung(aktionsEintrag.UebertragungsArt);
                        }
                    }
                }

                return string.Empty;
            }

            #endregion
        }

        /// <summary>Wandelt die Texte der Protokolldatei in die zugehörigen Aufzählungswerte um.</summary>
        private static class ProtokollConvert
        {
            /// <summary>Liefert die Aktion zum Text.</summary>
            /// <param name="value">Der Text.</param>
            /// <returns>Die Aktion.</returns>
            internal static Konstanten.AktionEnum ToAktion(string value)
            {
                // Matches the text case-insensitively against the enum names. For null or unknown
                // text, FirstOrDefault returns the enum's zero value, and numeric text such as "3"
                // matches no name.
                return Enum.GetValues(typeof(Konstanten.AktionEnum)).Cast<Konstanten.AktionEnum>()
                           .FirstOrDefault(aktion => string.Compare(value, aktion.ToString(), StringComparison.OrdinalIgnoreCase) == 0);
            }

            /// <summary>Liefert den Dateityp zum Text.</summary>
            /// <param name="value">Der Text.</param>
            /// <returns>Der Dateityp.</returns>
            internal static Konstanten.DateiTypEnum ToDateiTyp(string value)
            {
                return Enum.GetValues(typeof(Konstanten.DateiTypEnum)).Cast<Konstanten.DateiTypEnum>()
                           .FirstOrDefault(dateiTyp => string.Compare(value, dateiTyp.ToString(), StringComparison.OrdinalIgnoreCase) == 0);
            }

            /// <summary>Liefert das Verschlüsselungsverfahren zum Text.</summary>
            /// <param name="value">Der Text.</param>
            /// <returns>Das Verschlüsselungsverfahren.</returns>
            internal static Crypt.VerschluesselungsverfahrenEnum ToVerschluesselungsVerfahren(string value)
            {
                return Enum.GetValues(typeof(Crypt.VerschluesselungsverfahrenEnum)).Cast<Crypt.VerschluesselungsverfahrenEnum>()
                           .FirstOrDefault(verfahren => string.Compare(value, verfahren.ToString(), StringComparison.OrdinalIgnoreCase) == 0);
            }

            /// <summary>Liefert die Übertragungsart zum Text.</summary>
            /// <param name="value">Der Text.</param>
            /// <returns>Die Übertragungsart; sonst "Unbekannt".</returns>
            internal static UebertragungCore.UebertragungsArtEnum ToUebertragungsArt(string value)
            {
                // Unlike the other converters, an unmatched text yields Unbekannt explicitly
                // instead of the enum's zero value.
                foreach (UebertragungCore.UebertragungsArtEnum uebertragungsArt in Enum.GetValues(typeof(UebertragungCore.UebertragungsArtEnum))
                             .Cast<UebertragungCore.UebertragungsArtEnum>()
                             .Where(art => string.Compare(value, art.ToString(), StringComparison.OrdinalIgnoreCase) == 0))
                {
                    return uebertragungsArt;
                }

                return UebertragungCore.UebertragungsArtEnum.Unbekannt;
            }

            /// <summary>Liefert den eXTra-Server zum Text.</summary>
            /// <param name="value">Der Text.</param>
            /// <returns>Der eXTra-Server.</returns>
            internal static Konstanten.eXTra.eXTraServerTyp ToeXTraServer(string value)
            {
                return Enum.GetValues(typeof(Konstanten.eXTra.eXTraServerTyp)).Cast<Konstanten.eXTra.eXTraServerTyp>()
                           .FirstOrDefault(eXTraServer => string.Compare(value, eXTraServer.ToString(), StringComparison.OrdinalIgnoreCase) == 0);
            }
        }

        #region Methoden

        /// <summary>Schreibt einen Protokolleintrag in die Protokolldatei</summary>
        /// <param name="protokollEintrag">Der Protokolleintrag.</param>
        /// <param name="err">Die Fehlermeldung.</param>
        /// <returns>Der Wert.</returns>
        public ErgebnisEnum ProtokolleintragSchreiben(ProtokollEintrag protokollEintrag, out string err)
		{
			// A null entry fails with a message before any file access.
			if (protokollEintrag == null)
			{
				err = "Der Protokolleintrag wurde nicht angegeben!";
				return ErgebnisEnum.FehlGeschlagen;
			}

			// Validation needs a Guid, a time, a file name and an action other than Nichts; its
			// message is wrapped into the save error.
			if (!PruefeProtokollWerte(protokollEintrag, out err))
			{
				err = string.Format(StringHelper.FormatProvider, "Der Protokolleintrag kann nicht gespeichert werden! {0}", err);
				return ErgebnisEnum.FehlGeschlagen;
			}

		    // The file is reloaded on every write, so entries removed by the delete methods or
		    // written by other instances are seen; an unreadable file is renamed and a new one is
		    // started.
		    if (!ProtokollDateiAnlegen(out err))
            {
                return ErgebnisEnum.FehlGeschlagen;
            }

		    try
			{
				XElement protokoll = _protokollDocument.Root;

                XElement eintrag = null;
			    if (protokoll != null)
			    {
			        // Finds the first root child whose Guid matches; Guids are expected to be
			        // unique per file.
			        eintrag = protokoll.Elements().FirstOrDefault(p =>
			            {
			                XElement guid = p.Element("Guid");

			                return (guid != null) && (guid.Value == protokollEintrag.Guid);
			            });
			    }
			    else
			    {
                    protokoll = new XElement("Protokoll");
			    }

                // This value only chooses between creating and updating. The method's own result
                // is decided later from err, so a successful update and a new entry both return
                // Erfolgreich.
                ErgebnisEnum ergebnis = eintrag != null ? ErgebnisEnum.Erfolgreich : ErgebnisEnum.DatensatzNichtVorhanden;

			    XElement element;

                switch (ergebnis)
                {
                    case ErgebnisEnum.DatensatzNichtVorhanden:
                        // With a null entry, SetElement creates the new "Eintrag" element. The
                        // Guid child receives the writer's Version as attribute, then the first
                        // Aktion child holds the action name.
                        element = SetElement(ref eintrag, "Guid", protokollEintrag.Guid, ergebnis == ErgebnisEnum.Erfolgreich);
                        SetAttribut(ref element, "Version", protokollEintrag.Version);

                        // Passing false appends a new Aktion child, and SetAktion fills its
                        // attributes from the entry.
                        element = SetElement(ref eintrag, "Aktion", protokollEintrag.Aktion, ergebnis == ErgebnisEnum.Erfolgreich);
                        SetAktion(ref element, protokollEintrag);
                        break;

                    default:
                        // For an existing entry, a status query's encryption step does not touch
                        // the actions; only the metadata below is updated.
                        if ((protokollEintrag.DateiTyp != Konstanten.DateiTypEnum.Statusabfrage) ||
                            (protokollEintrag.Aktion != Konstanten.AktionEnum.Verschluesseln))
                        {
                            // An Aktion child whose text equals the action name is overwritten in
                            // place, so repeating the same action keeps one element, updated to
                            // the newest values.
                            eintrag = protokoll.Descendants("Eintrag").Where(p =>
                                {
                                    XElement guid = p.Element("Guid");
                                    XElement aktion = p.Element("Aktion");

                                    // The action name is compared case-sensitively here, whereas
                                    // SucheZugehoerigeDatenlieferung compares names ignoring case.
                                    return aktion != null && ((guid != null) && (guid.Value == protokollEintrag.Guid) && (aktion.Value == protokollEintrag.Aktion.ToString()));
                                }).FirstOrDefault();

                            if (eintrag != null)
                            {
                                element = eintrag.Element("Aktion");
                                SetAktion(ref element, protokollEintrag);
                            }
                            else
                            {
                                // No Aktion of this kind exists yet, so the entry is looked up
                                // again by Guid and a new Aktion child is appended to it.
                                eintrag = protokoll.Elements().FirstOrDefault(p =>
                                    {
                                        XElement guid = p.Element("Guid");

                                        return (guid != null) && (guid.Value == protokollEintrag.Guid);
                                    });

                                if (eintrag != null)
                                {
                                    // SetElement with false finds no nested "Eintrag" inside the
                                    // entry and so appends the new child.
                                    element = SetElement(ref eintrag, "Aktion", protokollEintrag.Aktion, false);
                                    SetAktion(ref element, protokollEintrag);
                                }
                            }
                        }
                        break;
                }

                // On update, each child is overwritten, or removed when the new value is empty. A
                // later write with an empty Dateipfad therefore deletes the stored path, while a
                // new entry simply omits empty values.
                SetElement(ref eintrag, "Dateiname", protokollEintrag.Dateiname, ergebnis == ErgebnisEnum.Erfolgreich);
			    SetElement(ref eintrag, "Dateipfad", protokollEintrag.Dateipfad, ergebnis == ErgebnisEnum.Erfolgreich);
			    SetElement(ref eintrag, "VerschluesselungsVerfahren", protokollEintrag.VerschluesselungsVerfahren,
			               ergebnis == ErgebnisEnum.Erfolgreich);
			    SetElement(ref eintrag, "DateiTyp", protokollEintrag.DateiTyp, ergebnis == ErgebnisEnum.Erfolgreich);
			    SetElement(ref eintrag, "Id", protokollEintrag.Id, ergebnis == ErgebnisEnum.Erfolgreich);
			    SetElement(ref eintrag, "ZertifikatsVerzeichnis", protokollEintrag.ZertifikatsVerzeichnis, ergebnis == ErgebnisEnum.Erfolgreich);
			    SetElement(ref eintrag, "AbsenderEigner", protokollEintrag.AbsenderEigner, ergebnis == ErgebnisEnum.Erfolgreich);
			    SetElement(ref eintrag, "AbsenderPhysikalisch", protokollEintrag.AbsenderPhysikalisch, ergebnis == ErgebnisEnum.Erfolgreich);
			    SetElement(ref eintrag, "EmpfaengerNutzer", protokollEintrag.EmpfaengerNutzer, ergebnis == ErgebnisEnum.Erfolgreich);
			    SetElement(ref eintrag, "EmpfaengerPhysikalisch", protokollEintrag.EmpfaengerPhysikalisch, ergebnis == ErgebnisEnum.Erfolgreich);
			    // A receive step keeps the entry-level AG number unchanged; the delivery's numbers
			    // are stored as attributes on that action by SetAktion instead.
			    if (protokollEintrag.Aktion != Konstanten.AktionEnum.EmpfangeDatenlieferungAg)
                {
                    // Left-padding to six digits with zeros gives "42" as "000042"; longer values
                    // stay unchanged. SetExtraQuittung and SetVerarbeitungsBestaetigung compare
                    // against the same padding.
                    SetElement(ref eintrag, "DateifolgeNummerAg", (!string.IsNullOrEmpty(protokollEintrag.DateifolgeNummerAg) ? protokollEintrag.DateifolgeNummerAg.PadLeft(6, '0') : null), ergebnis == ErgebnisEnum.Erfolgreich);
			    }

			    SetElement(ref eintrag, "KassenArt", protokollEintrag.KassenArt, ergebnis == ErgebnisEnum.Erfolgreich);
			    SetElement(ref eintrag, "VerfahrensKennung", protokollEintrag.VerfahrensKennung, ergebnis == ErgebnisEnum.Erfolgreich);
			    SetElement(ref eintrag, "Ausgabepfad", protokollEintrag.Ausgabepfad, ergebnis == ErgebnisEnum.Erfolgreich);

				// Each qualifying status query transfer adds another details block;
				// ProtokolleintragFuellen reads the queries of all blocks into one list.
				SetStatusabfrageElemente(ref eintrag, protokollEintrag);

				// A new entry is attached to the root only after all its children are set; an
				// updated entry is already part of the tree.
				if (ergebnis == ErgebnisEnum.DatensatzNichtVorhanden)
				{
					protokoll.Add(eintrag);
				}

				// These steps run after the entry is in the tree. Each checks its own file type or
				// action condition and may add or update an action on a different, matching data
				// entry.
				SetExtraQuittung(ref protokoll, protokollEintrag);
                SetTechnischerFehler(ref protokoll, protokollEintrag);
                SetVerarbeitungsBestaetigung(ref protokoll, protokollEintrag);

				// Trimming runs before saving, so the saved file already holds at most the reduced
				// number of entries.
				bool kuerzungErfolgreich = KuerzeProtokollDatei(ref protokoll, out err);

				// The document is saved even if trimming failed, so the new entry is kept, and the
				// method then still reports failure with the trimming message.
				_protokollDocument.Save(_protokollDatei);

				if (!kuerzungErfolgreich)
				{
					return ErgebnisEnum.FehlGeschlagen;
				}
			}
			catch (Exception ex)
			{
				// The exception is not returned directly; the non-empty err below turns it into a
				// failed result.
				err = string.Format(StringHelper.FormatProvider, "Der Protokolleintrag kann nicht gespeichert werden! {0}", ex.Message);
			}

		    // err is empty after successful file creation and trimming, so only an exception or
		    // trimming error reaches this failure return.
		    if (!string.IsNullOrEmpty(err))
		    {
                return ErgebnisEnum.FehlGeschlagen;
            }

            return ErgebnisEnum.Erfolgreich;
		}

        /// <summary>Kürzt die Protokolldatei.</summary>
        /// <param name="protokoll">Die Protokolleinträge beinhaltende Struktur.</param>
        /// <param name="err">Die Fehlermeldung.</param>
        /// <returns>true wenn keine Fehler auftraten; sonst false.</returns>
        private bool KuerzeProtokollDatei(ref XElement protokoll, out string err)
		{
			err = string.Empty;

			// Trimming runs only when limiting is on, both counts are non-negative, and the entry
			// count exceeds both the maximum and the remaining count. Example: maximum 1000,
			// remaining 800 and 1001 entries move the 201 oldest into the backup and leave 800.
			if (!ProtokolleintraegeBegrenzen)
			{
				return true;
			}

			//// soll undefiniert sein?
			if (MaximaleAnzahlProtokolleintraege < 0)
			{
				return true;
			}

			//// soll undefiniert sein?
			if (RestAnzahlProtokolleintraege < 0)
			{
				return true;
			}

			//// zulässige maximale Anzahl noch nicht erreicht?
			if (protokoll.Elements().Count() <= MaximaleAnzahlProtokolleintraege)
			{
				return true;
			}

			//// kleiner als Mindestanzahl?
			if (protokoll.Elements().Count() <= RestAnzahlProtokolleintraege)
			{
				return true;
			}

			XDocument xmlDocument;
			string dateiName;
			// The backup file is loaded or created before any entry is removed, so a failure here
			// leaves the log untouched.
			if (!ProtokollBackupAnlegen(out xmlDocument, out dateiName, out err))
			{
				return false;
			}

			try
			{
				XElement backupProtokoll = xmlDocument.Root;

				// Entries are taken from the front, which are the oldest in document order, until
				// only RestAnzahlProtokolleintraege remain.
				while (protokoll.Elements().Count() > RestAnzahlProtokolleintraege)
				{
                    // A copy is added to the backup before the original is removed, because the
                    // original element still belongs to the main tree.
                    XElement eintrag = new XElement(protokoll.Elements().First());
                    if (backupProtokoll == null)
					{
						backupProtokoll = new XElement("Protokoll");
					}

					backupProtokoll.Add(eintrag);

					// The first element is removed again after copying, so each loop pass shrinks
					// the count by one and the loop ends.
					protokoll.Elements().First().Remove();
				}

				// Only the backup is saved here; saving the trimmed main document is left to the
				// caller.
				xmlDocument.Save(dateiName);
			}
			catch (Exception ex)
			{
				// On failure the backup file is deleted via Helper.LoescheDatei so no partially
				// written backup remains.
				err = string.Format(StringHelper.FormatProvider, "Die Protokolldatei kann nicht gekürzt werden! {0}", ex.Message);

				//// ausgelagerte Datei löschen weil nicht korrekt verarbeitet!
				Helper.LoescheDatei(dateiName);
				return false;
			}

			return true;
		}

        /// <summary>Ergänzt das Protokoll um den Bereich ExtraQuittung.</summary>
        /// <param name="protokoll">Bezugselement, welches die Protokolleinträge enthält.</param>
        /// <param name="protokollEintrag">Der Protokolleintrag.</param>
	    private static void SetExtraQuittung(ref XElement protokoll, ProtokollEintrag protokollEintrag)
        {
            // Runs only for transferred receipts. The data entry is first searched by ResponseId;
            // otherwise by padded AG number, receiving user, procedure and the unencrypted AG data
            // type.
            if (protokollEintrag.DateiTyp != Konstanten.DateiTypEnum.Quittung ||
                protokollEintrag.Aktion != Konstanten.AktionEnum.Uebertrage)
            {
                return;
            }
       
            //// wurde zugehörige Datenlieferung bereits gefunden?
            XElement eintrag = SucheZugehoerigeDatenlieferung(ref protokoll, protokollEintrag) ??
                               protokoll.Elements().FirstOrDefault(p =>
                                   {
                                       // Fallback match: all four elements must exist, and the AG
                                       // number is padded like on write, so a receipt number "42"
                                       // finds a stored "000042".
                                       XElement dateifolgeNummerAg = p.Element("DateifolgeNummerAg");
                                       XElement empfaengerNutzer = p.Element("EmpfaengerNutzer");
                                       XElement verfahrenskennung = p.Element("VerfahrensKennung");
                                       XElement dateiTyp = p.Element("DateiTyp");

                                       return (dateifolgeNummerAg != null && empfaengerNutzer != null && verfahrenskennung != null && dateiTyp != null) &&
                                          (protokollEintrag.DateifolgeNummerAg != null && dateifolgeNummerAg.Value == protokollEintrag.DateifolgeNummerAg.PadLeft(6, '0')) && (empfaengerNutzer.Value == protokollEintrag.EmpfaengerNutzer) &&
                                           (verfahrenskennung.Value == protokollEintrag.VerfahrensKennung) && (dateiTyp.Value == Konstanten.DateiTypEnum.NutzdatenAgUnverschl.ToString());
                                    });
            // Without a matching data entry or its Guid element nothing is recorded; the
            // null-conditional covers the case of no match at all.
            XElement guidDerNutzdatenDatei = eintrag?.Element("Guid");

            if (guidDerNutzdatenDatei == null)
            {
                return;
            }

            // An existing receipt action on the data entry is reused, so a repeated receipt
            // overwrites its time and flag instead of adding another action.
            XElement aktion = eintrag.Elements("Aktion").FirstOrDefault(xElement => xElement.Value == Konstanten.AktionEnum.EmpfangeQuittungsdatei.ToString());

            XElement element = null;
            if (aktion != null)
            {
                element = aktion;
            }
            else
            {
                // The entry is found again by the Guid just read; with unique Guids this yields
                // the same element, to which the new action is appended.
                eintrag = protokoll.Elements().FirstOrDefault(p =>
                    {
                        XElement guid = p.Element("Guid");

                        return (guid != null) && (guid.Value == guidDerNutzdatenDatei.Value);
                    });

                if (eintrag != null)
                {
                    element = SetElement(ref eintrag, "Aktion", Konstanten.AktionEnum.EmpfangeQuittungsdatei, false);
                }
            }

            if (element == null)
            {
                return;
            }

            // The time is the current local time when the receipt is logged, written in round-trip
            // "o" form, not the receipt entry's own Zeitpunkt.
            SetAttribut(ref element, "Zeitpunkt", string.Format(StringHelper.FormatProvider, "{0:o}", DateTime.Now));
            // The receipt's success flag is copied, and Information is cleared, so SetAttribut
            // removes any earlier message.
            SetAttribut(ref element, "AktionErfolgreichAusgefuehrt", protokollEintrag.AktionErfolgreichAusgefuehrt);
            SetAttribut(ref element, "Information", string.Empty);
        }

        /// <summary>Ergänzt das Protokoll um den Bereich "Verarbeitungsbestaetigung".</summary>
        /// <param name="protokoll">Bezugselement, welches die Protokolleinträge enthält.</param>
        /// <param name="protokollEintrag">Der Protokolleintrag.</param>
		private static void SetVerarbeitungsBestaetigung(ref XElement protokoll, ProtokollEintrag protokollEintrag)
        {
            // Runs when an incoming delivery is received, and marks the matching unencrypted
            // outgoing data entry as processed.
            if (protokollEintrag.Aktion != Konstanten.AktionEnum.EmpfangeDatenlieferungAg)
            {
                return;
            }

            //// wurde zugehörige Datenlieferung bereits gefunden?
            XElement eintrag = SucheZugehoerigeDatenlieferung(ref protokoll, protokollEintrag) ??
                               protokoll.Elements().FirstOrDefault(p =>
                                   {
                                       // The same fallback match as for receipts, using the
                                       // incoming entry's AG number, receiving user and procedure.
                                       XElement dateifolgeNummerAg = p.Element("DateifolgeNummerAg");
                                       XElement empfaengerNutzer = p.Element("EmpfaengerNutzer");
                                       XElement verfahrenskennung = p.Element("VerfahrensKennung");
                                       XElement dateiTyp = p.Element("DateiTyp");

                                       return (dateifolgeNummerAg != null && empfaengerNutzer != null && verfahrenskennung != null && dateiTyp != null) &&
                                          (protokollEintrag.DateifolgeNummerAg != null && dateifolgeNummerAg.Value == protokollEintrag.DateifolgeNummerAg.PadLeft(6, '0')) && (empfaengerNutzer.Value == protokollEintrag.EmpfaengerNutzer) &&
                                           (verfahrenskennung.Value == protokollEintrag.VerfahrensKennung) && (dateiTyp.Value == Konstanten.DateiTypEnum.NutzdatenAgUnverschl.ToString());
                                    });
            XElement guidDerNutzdatenDatei = eintrag?.Element("Guid");

            if (guidDerNutzdatenDatei == null)
            {
                return;
            }

            // An existing confirmation action is reused, so repeated deliveries only refresh its
            // time.
            XElement aktion = eintrag.Elements("Aktion").FirstOrDefault(xElement => xElement.Value == Konstanten.AktionEnum.VerarbeitungsBestaetigung.ToString());

            XElement element = null;
            if (aktion != null)
            {
                element = aktion;
            }
            else
            {
                eintrag = protokoll.Elements().FirstOrDefault(p =>
                    {
                        XElement guid = p.Element("Guid");

                        return (guid != null) && (guid.Value == guidDerNutzdatenDatei.Value);
                    });

                if (eintrag != null)
                {
                    element = SetElement(ref eintrag, "Aktion", Konstanten.AktionEnum.VerarbeitungsBestaetigung, false);
                }
            }
            if (element == null)
            {
                return;
            }

            SetAttribut(ref element, "Zeitpunkt", string.Format(StringHelper.FormatProvider, "{0:o}", DateTime.Now));
            // The confirmation is written as successful regardless of the incoming entry's flag;
            // VerarbeitungsBestaetigungZeitpunkt relies on this.
            SetAttribut(ref element, "AktionErfolgreichAusgefuehrt", true);
            SetAttribut(ref element, "Information", string.Empty);
        }

        /// <summary>Ergänzt das Protokoll um den Bereich "Statusabfrage-Elemente".</summary>
        /// <param name="eintrag">Der Protokolleintrag.</param>
        /// <param name="protokollEintrag">Der für den Protokolleintrag zugehörige Protokolleintrag</param>
		private static void SetStatusabfrageElemente(ref XElement eintrag, ProtokollEintrag protokollEintrag)
		{
            // Only a status query's transfer step with at least one query writes details.
            if (protokollEintrag.Aktion != Konstanten.AktionEnum.Uebertrage ||
                protokollEintrag.DateiTyp != Konstanten.DateiTypEnum.Statusabfrage ||
                protokollEintrag.StatusabfrageListe == null ||
                protokollEintrag.StatusabfrageListe.Count <= 0)
			{
				return;
			}

		    // One "Statusabfrage" element is built per query, with empty strings for missing
		    // values, so every attribute is present; ProtokolleintragFuellen reads them back by
		    // the same names.
		    List<XElement> elements = protokollEintrag.StatusabfrageListe.Select(statusabfrageEintrag => new XElement("Statusabfrage",

                                                       new XAttribute("eXTraServer", statusabfrageEintrag.eXTraServer),
                                                       new XAttribute("Url", !string.IsNullOrEmpty(statusabfrageEintrag.Url) ? statusabfrageEintrag.Url : string.Empty),
                                                       new XAttribute("AbsenderId", !string.IsNullOrEmpty(statusabfrageEintrag.AbsenderId) ? statusabfrageEintrag.AbsenderId : string.Empty),
                                                       new XAttribute("DatenannahmeStelle", !string.IsNullOrEmpty(statusabfrageEintrag.DatenannahmeStelle) ? statusabfrageEintrag.DatenannahmeStelle : string.Empty),
                                                       new XAttribute("Verfahren", !string.IsNullOrEmpty(statusabfrageEintrag.Verfahren) ? statusabfrageEintrag.Verfahren : string.Empty),
                                                       new XAttribute("RequestId", !string.IsNullOrEmpty(statusabfrageEintrag.RequestId) ? statusabfrageEintrag.RequestId : string.Empty),
                                                       new XAttribute("ResponseId", !string.IsNullOrEmpty(statusabfrageEintrag.ResponseId) ? statusabfrageEintrag.ResponseId : string.Empty),
                                                       new XAttribute("ReportCode", !string.IsNullOrEmpty(statusabfrageEintrag.ReportCode) ? statusabfrageEintrag.ReportCode : string.Empty),
                                                       new XAttribute("ReportText", !string.IsNullOrEmpty(statusabfrageEintrag.ReportText) ? statusabfrageEintrag.ReportText : string.Empty),
                                                        new XAttribute("AnnahmeBestaetigt", statusabfrageEintrag.AnnahmeBestaetigt))).ToList();

            if (elements.Count <= 0)
			{
				return;
			}

			// The query elements are wrapped in one details element added to the entry; earlier
			// details blocks stay in place.
			XElement statusabfrage = new XElement("StatusabfrageDetails", elements);

			eintrag.Add(statusabfrage);
		}

        /// <summary>Ergänzt das Protokoll um den Bereich "technischer Fehler".</summary>
        /// <param name="protokoll">Bezugselement, welches die Protokolleinträge enthält.</param>
        /// <param name="protokollEintrag">Der Protokolleintrag.</param>
		private static void SetTechnischerFehler(ref XElement protokoll, ProtokollEintrag protokollEintrag)
        {
            // Only technical error returns are linked, and only by ResponseId, without the
            // fallback match used for receipts.
            if (protokollEintrag.DateiTyp != Konstanten.DateiTypEnum.TechErrRückAg)
            {
                return;
            }

            XElement eintrag = SucheZugehoerigeDatenlieferung(ref protokoll, protokollEintrag);
            XElement guidDerNutzdatenDatei = eintrag?.Element("Guid");

            if (guidDerNutzdatenDatei == null)
            {
                return;
            }

            // An existing error action on the data entry is reused, so a second error return
            // overwrites the first one's details.
            XElement aktion = eintrag.Elements("Aktion").FirstOrDefault(xElement => xElement.Value == Konstanten.AktionEnum.EmpfangeSendebestaetigungTr.ToString());
            XElement element = null;
            if (aktion != null)
            {
                element = aktion;
            }
            else
            {
                eintrag = protokoll.Elements().FirstOrDefault(p =>
                    {
                        XElement guid = p.Element("Guid");

                        return (guid != null) && (guid.Value == guidDerNutzdatenDatei.Value);
                    });

                if (eintrag != null)
                {
                    element = SetElement(ref eintrag, "Aktion", Konstanten.AktionEnum.EmpfangeSendebestaetigungTr, false);
                }
            }

            if (element == null)
            {
                return;
            }

            // The current time becomes the error time. UebertragenZeitpunkt later prints it and,
            // when Information is empty, the server, URL and report attributes written below.
            SetAttribut(ref element, "Zeitpunkt", string.Format(StringHelper.FormatProvider, "{0:o}", DateTime.Now));
            SetAttribut(ref element, "AktionErfolgreichAusgefuehrt", protokollEintrag.AktionErfolgreichAusgefuehrt);
            SetAttribut(ref element, "Information", string.Empty);
            // Each attribute is set or, when the error entry's value is empty, removed, so no
            // stale details from an earlier error remain.
            SetAttribut(ref element, "DateifolgeNummerAg", protokollEintrag.DateifolgeNummerAg);
            SetAttribut(ref element, "DateifolgeNummerDav", protokollEintrag.DateifolgeNummerDav);
            SetAttribut(ref element, "UebertragungsArt", protokollEintrag.UebertragungsArt);
            SetAttribut(ref element, "eXTraServer", protokollEintrag.eXTraServer);
            SetAttribut(ref element, "Url", protokollEintrag.Url);
            SetAttribut(ref element, "RequestId", protokollEintrag.RequestId);
            SetAttribut(ref element, "ResponseId", protokollEintrag.ResponseId);
            SetAttribut(ref element, "ReportCode", protokollEintrag.ReportCode);
            SetAttribut(ref element, "ReportText", protokollEintrag.ReportText);
        }

        /// <summary>Sucht zu einer Quittung oder TechnischenFehler-Datei die zugehörige Nutzdaten-Datei.</summary>
        /// <param name="protokoll">Bezugselement, welches die Protokolleinträge enthält.</param>
        /// <param name="protokollEintrag">Der Protokolleintrag.</param>
        /// <returns>Null wenn kein Protokolleintrag auf der Protokolldatei-Grundlage gefunden werden konnte, 
        /// sonst den zugehörigen Protokolleintrag.</returns>
        private static XElement SucheZugehoerigeDatenlieferung(ref XElement protokoll, ProtokollEintrag protokollEintrag)
        {
            // Returns the first unencrypted AG data entry, in document order, whose transfer step
            // has a ResponseId attribute equal to the given one, or null.
            XElement eintrag = null;
            foreach (XElement xElement in protokoll.Elements())
            {
                XElement dateiTyp = xElement.Element("DateiTyp");
                if (dateiTyp != null)
                {
                    // The type and action names are compared ignoring case, which tolerates
                    // differently cased names in the file.
                    if (string.Compare(dateiTyp.Value, Konstanten.DateiTypEnum.NutzdatenAgUnverschl.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        foreach (XElement aktion in xElement.Elements("Aktion"))
                        {
                            if (string.Compare(aktion.Value, Konstanten.AktionEnum.Uebertrage.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                if (aktion.HasAttributes)
                                {
                                    // SetAttribut never writes empty values, so an empty
                                    // ResponseId attribute cannot exist, and a null or empty
                                    // ResponseId on the given entry matches nothing.
                                    if (aktion.Attributes().Where(xAttribute => string.Compare(xAttribute.Name.ToString(),
                                        "ResponseId", StringComparison.OrdinalIgnoreCase) == 0)
                                        .Any(xAttribute => string.Compare(xAttribute.Value, protokollEintrag.ResponseId, StringComparison.OrdinalIgnoreCase) == 0))
                                    {
                                        eintrag = xElement;
                                    }
                                }

                                // Stops at the first matching transfer step, and the outer check
                                // below then stops the scan over entries.
                                if (eintrag != null)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    if (eintrag != null)
                    {
                        break;
                    }
                }
            }

            return eintrag;
        }

        /// <summary>Setzt den Aktions-Element.</summary>
        /// <param name="element">Das Element.</param>
        /// <param name="protokollEintrag">Der Protokolleintrag.</param>
		private static void SetAktion(ref XElement element, ProtokollEintrag protokollEintrag)
		{
			// The "o" format keeps date, time and kind, which DateTime.Parse in
			// ProtokolleintragFuellen reads back; a null time would leave the attribute unwritten.
			SetAttribut(ref element, "Zeitpunkt", string.Format(StringHelper.FormatProvider, "{0:o}", protokollEintrag.Zeitpunkt));
			SetAttribut(ref element, "AktionErfolgreichAusgefuehrt", protokollEintrag.AktionErfolgreichAusgefuehrt);
			SetAttribut(ref element, "Information", protokollEintrag.Information);

		    // A receive step also records the delivery's file name and both sequence numbers on
		    // the action, since the entry level does not store the AG number for it.
		    switch (protokollEintrag.Aktion)
		    {
		        case Konstanten.AktionEnum.EmpfangeDatenlieferungAg:
		            SetAttribut(ref element, "Dateiname", protokollEintrag.Dateiname);
		            SetAttribut(ref element, "DateifolgeNummerAg", protokollEintrag.DateifolgeNummerAg);
		            SetAttribut(ref element, "DateifolgeNummerDav", protokollEintrag.DateifolgeNummerDav);
                    break;
            }

			// Check and encryption steps stop after the basic attributes and never receive
			// transfer or server details.
			switch (protokollEintrag.Aktion)
			{
				case Konstanten.AktionEnum.Pruefen:
				case Konstanten.AktionEnum.Verschluesseln:
				case Konstanten.AktionEnum.VerEntschluesseln:
					return;

				// Transfer-like steps record their transfer type plus either the receiver's e-mail
				// address or the output directory, depending on that type.
				case Konstanten.AktionEnum.Nichts:
				case Konstanten.AktionEnum.Uebertrage:
				case Konstanten.AktionEnum.Versende:
				case Konstanten.AktionEnum.EmpfangeDatenlieferungAg:
				case Konstanten.AktionEnum.EntpacktAufVerzeichnis:
				case Konstanten.AktionEnum.Datensatzloeschung:
					{
						SetAttribut(ref element, "UebertragungsArt", protokollEintrag.UebertragungsArt);

						// The e-mail address is recorded only for the two e-mail transfer types.
						if (protokollEintrag.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.EmailListe ||
							protokollEintrag.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.EmailStandard)
						{
							SetAttribut(ref element, "EmpfaengerEmailAdresse", protokollEintrag.EmpfaengerEmailAdresse);
						}

						// The output path is stored under the attribute name "Verzeichnis", which
						// ProtokolleintragFuellen reads into
						// VerzeichnisBeiVerzeichnisAusgabeOderFtp.
						if (protokollEintrag.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.VerzeichnisAusgabe ||
							protokollEintrag.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.FtpUpload)
						{
							SetAttribut(ref element, "Verzeichnis", protokollEintrag.Ausgabepfad);
						}
					}
					break;
			}

			// Orders keep their order number, and delete orders keep their archive path, on the
			// action.
			if (protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.Auftrag)
			{
				SetAttribut(ref element, "AuftragsNr", protokollEintrag.AuftragsNr);
			}

			if (protokollEintrag.Aktion == Konstanten.AktionEnum.ErzeugeLoeschauftrag)
			{
				SetAttribut(ref element, "Archiv", protokollEintrag.ArchivPfad);
			}

            //// zusätzlich loggen
			if (protokollEintrag.UebertragungsArt != UebertragungCore.UebertragungsArtEnum.Eigenerserver)
			{
				return;
			}

			//// Logeinträge für Statusabfragen ergänzen?
			if (protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.Statusabfrage)
			{
				return;
			}

			//// Logeinträge für Löschauftrag ergänzen?
			if (protokollEintrag.Aktion == Konstanten.AktionEnum.ErzeugeLoeschauftrag)
			{
				return;
			}

			// Reaching here requires the Eigenerserver transfer type and excludes status queries
			// and delete orders. Order steps skip server and URL, but every step here gets the
			// request, response and report attributes below.
			if (protokollEintrag.Aktion != Konstanten.AktionEnum.ErzeugeAuftrag &&
				protokollEintrag.Aktion != Konstanten.AktionEnum.EmpfangeAuftragsDatei &&
				protokollEintrag.Aktion != Konstanten.AktionEnum.HoleAuftragsDatei)
			{
				SetAttribut(ref element, "eXTraServer", protokollEintrag.eXTraServer);
				SetAttribut(ref element, "Url", protokollEintrag.Url);
			}

			// The ResponseId written here is what SucheZugehoerigeDatenlieferung matches when a
			// receipt or technical error return arrives later.
			SetAttribut(ref element, "RequestId", protokollEintrag.RequestId);
			SetAttribut(ref element, "ResponseId", protokollEintrag.ResponseId);
			SetAttribut(ref element, "ReportCode", protokollEintrag.ReportCode);
			SetAttribut(ref element, "ReportText", protokollEintrag.ReportText);
		}

		/// <summary>Liest einen Protokolleintrag aus der Protokolldatei</summary>
		/// <param name="protokollEintrag">Der Protokolleintrag.</param>
		/// <param name="guid">Die Guid.</param>
		/// <param name="err">Die Fehlermeldung.</param>
		/// <returns>Der Wert.</returns>
		public ErgebnisEnum ProtokolleintragLesen(out ProtokollEintrag protokollEintrag, string guid, out string err)
		{
			err = string.Empty;
			protokollEintrag = null;

			// A missing file counts as not found without an error message, not as a failure.
			if (!File.Exists(_protokollDatei))
			{
				return ErgebnisEnum.DatensatzNichtVorhanden;
			}

			try
			{
				// Loads its own copy of the file, so the result is independent of
				// _protokollDocument.
				XDocument xmlDocument = XDocument.Load(_protokollDatei);
				XElement protokoll = xmlDocument.Root;

			    // The first entry with exactly this Guid text is used; the comparison is
			    // case-sensitive.
			    XElement eintrag = protokoll?.Elements().FirstOrDefault(p =>
			        {
			            XElement element = p.Element("Guid");
			            return (element != null) && (element.Value == guid);
			        });

			    // A found entry that cannot be converted gives a failure, with the Guid in the
			    // message.
			    if (eintrag != null && !ProtokolleintragFuellen(eintrag, out protokollEintrag, out err))
			    {
			        err = string.Format(StringHelper.FormatProvider, "Der Protokolleintrag mit der Guid \"{0}\" kann nicht gelesen werden! {1}", guid, err);
			        return ErgebnisEnum.FehlGeschlagen;
			    }

			    // Without a match, the entry stays null and the result is not found.
			    return eintrag != null ? ErgebnisEnum.Erfolgreich : ErgebnisEnum.DatensatzNichtVorhanden;
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Der Protokolleintrag mit der Guid \"{0}\" kann nicht gelesen werden! {1}", guid, ex.Message);
				protokollEintrag = null;
				return ErgebnisEnum.FehlGeschlagen;
			}
		}

        /// <summary>Füllt den Protokolleintrag mit einem neuen Eintrag.</summary>
        /// <param name="eintrag">Der Eintrag.</param>
        /// <param name="protokollEintrag">Der Protokolleintrag.</param>
        /// <param name="err">Die Fehlermeldung.</param>
        /// <returns>true wenn keine Fehler auftraten; sonst false.</returns>
        private static bool ProtokolleintragFuellen(XElement eintrag, out ProtokollEintrag protokollEintrag, out string err)
        {
            err = string.Empty;
            protokollEintrag = null;

            try
            {
                #region Protokolleintrag
                // Missing elements default to empty strings; Kassenart defaults to "Sonstige", the
                // encryption method to none and the file type to Unbekannt. Version reads the Guid
                // element directly, so an entry without one throws and ends in the catch below.
                protokollEintrag = new ProtokollEintrag
                {
                    Guid = (eintrag.Element("Guid") != null) ? eintrag.Element("Guid").Value : string.Empty,
                    Version = ((eintrag.Element("Guid").Attribute("Version") != null) ? eintrag.Element("Guid").Attribute("Version").Value : string.Empty),
                    Aktion = Konstanten.AktionEnum.Nichts,
                    Zeitpunkt = null,
                    Information = string.Empty,
                    Dateiname = (eintrag.Element("Dateiname") != null) ? eintrag.Element("Dateiname").Value : string.Empty,
                    Dateipfad = (eintrag.Element("Dateipfad") != null) ? eintrag.Element("Dateipfad").Value : string.Empty,
                    VerschluesselungsVerfahren = (eintrag.Element("VerschluesselungsVerfahren") != null)
                                                     ? ProtokollConvert.ToVerschluesselungsVerfahren(
                                                         eintrag.Element("VerschluesselungsVerfahren").Value)
                                                     : Crypt.VerschluesselungsverfahrenEnum.KeineVerschluesselung,
                    DateiTyp = ((eintrag.Element("DateiTyp") != null) ? ProtokollConvert.ToDateiTyp(eintrag.Element("DateiTyp").Value) : Konstanten.DateiTypEnum.Unbekannt),
                    Id = (eintrag.Element("Id") != null) ? eintrag.Element("Id").Value : string.Empty,
                    ZertifikatsVerzeichnis = (eintrag.Element("ZertifikatsVerzeichnis") != null) ? eintrag.Element("ZertifikatsVerzeichnis").Value : string.Empty,
                    AbsenderEigner = (eintrag.Element("AbsenderEigner") != null) ? eintrag.Element("AbsenderEigner").Value : string.Empty,
                    AbsenderPhysikalisch = (eintrag.Element("AbsenderPhysikalisch") != null) ? eintrag.Element("AbsenderPhysikalisch").Value : string.Empty,
                    EmpfaengerNutzer = (eintrag.Element("EmpfaengerNutzer") != null) ? eintrag.Element("EmpfaengerNutzer").Value : string.Empty,
                    EmpfaengerPhysikalisch = (eintrag.Element("EmpfaengerPhysikalisch") != null) ? eintrag.Element("EmpfaengerPhysikalisch").Value : string.Empty,
                    Ausgabepfad = (eintrag.Element("Ausgabepfad") != null) ? eintrag.Element("Ausgabepfad").Value : string.Empty,
                    DateifolgeNummerAg = (eintrag.Element("DateifolgeNummerAg") != null) ? eintrag.Element("DateifolgeNummerAg").Value : string.Empty,
                    KassenArt = (eintrag.Element("KassenArt") != null) ? eintrag.Element("KassenArt").Value : "Sonstige",
                    VerfahrensKennung = (eintrag.Element("VerfahrensKennung") != null) ? eintrag.Element("VerfahrensKennung").Value : string.Empty,
                    AktionErfolgreichAusgefuehrt = false,
                };

                // An empty Guid makes the entry unusable, since writing, deleting and sorting ties
                // all depend on it.
                if (string.IsNullOrEmpty(protokollEintrag.Guid))
                {
                    err = "Ein Protkolleintrag kann nicht gefüllt werden, da die Guid leer ist!";
                    return false;
                }
                #endregion

                #region AktionsListe
                // Entry-level Aktion, Zeitpunkt, Information and success stay at defaults; the
                // per-step data exists only in AktionsListe, in document order.
                foreach (XElement aktion in eintrag.Elements("Aktion"))
                {
                    // Missing or empty attributes become empty strings or the Unbekannt values, so
                    // the helpers never see null text from here.
                    AktionsEintrag aktionsEintrag = new AktionsEintrag
                    {
                        Aktion = ProtokollConvert.ToAktion(aktion.Value),
                        Zeitpunkt = ((aktion.Attribute("Zeitpunkt") != null) ? ((!string.IsNullOrEmpty(aktion.Attribute("Zeitpunkt").Value))
                                                ? (DateTime?)DateTime.Parse(aktion.Attribute("Zeitpunkt").Value)
                                                    : null) : null),
                        AktionErfolgreichAusgefuehrt = ((aktion.Attribute("AktionErfolgreichAusgefuehrt") != null) && Convert.ToBoolean(aktion.Attribute("AktionErfolgreichAusgefuehrt").Value)),
                        Information = ((aktion.Attribute("Information") != null) ? aktion.Attribute("Information").Value : string.Empty),
                        UebertragungsArt = (aktion.Attribute("UebertragungsArt") != null) ? ProtokollConvert.ToUebertragungsArt(aktion.Attribute("UebertragungsArt").Value) : UebertragungCore.UebertragungsArtEnum.Unbekannt,
                        EmpfaengerEmailAdresse = (aktion.Attribute("EmpfaengerEmailAdresse") != null) ? aktion.Attribute("EmpfaengerEmailAdresse").Value : string.Empty,
                        VerzeichnisBeiVerzeichnisAusgabeOderFtp = (aktion.Attribute("Verzeichnis") != null) ? aktion.Attribute("Verzeichnis").Value : string.Empty,
                        eXTraServer = (aktion.Attribute("eXTraServer") != null) ? ProtokollConvert.ToeXTraServer(aktion.Attribute("eXTraServer").Value) : Konstanten.eXTra.eXTraServerTyp.Unbekannt,
                        Url = (aktion.Attribute("Url") != null) ? aktion.Attribute("Url").Value : string.Empty,
                        RequestId = (aktion.Attribute("RequestId") != null) ? aktion.Attribute("RequestId").Value : string.Empty,
                        ResponseId = (aktion.Attribute("ResponseId") != null) ? aktion.Attribute("ResponseId").Value : string.Empty,
                        ReportCode = (aktion.Attribute("ReportCode") != null) ? aktion.Attribute("ReportCode").Value : string.Empty,
                        ReportText = (aktion.Attribute("ReportText") != null) ? aktion.Attribute("ReportText").Value : string.Empty,
                        Dateiname = (aktion.Attribute("Dateiname") != null) ? aktion.Attribute("Dateiname").Value : string.Empty,
                        DateifolgeNummerAg = (aktion.Attribute("DateifolgeNummerAg") != null) ? aktion.Attribute("DateifolgeNummerAg").Value : string.Empty,
                        DateifolgeNummerDav = (aktion.Attribute("DateifolgeNummerDav") != null) ? aktion.Attribute("DateifolgeNummerDav").Value : string.Empty,
                        AuftragsNr = (aktion.Attribute("AuftragsNr") != null) ? aktion.Attribute("AuftragsNr").Value : string.Empty,
                        ArchivDatei = (aktion.Attribute("Archiv") != null) ? aktion.Attribute("Archiv").Value : string.Empty,
                    };
                    // The list is created only when an action exists, so an entry without actions
                    // keeps a null AktionsListe, which every helper checks.
                    if (protokollEintrag.AktionsListe == null)
                    {
                        protokollEintrag.AktionsListe = new List<AktionsEintrag>();
                    }

                    protokollEintrag.AktionsListe.Add(aktionsEintrag);
                }
                #endregion

                #region StatusabfrageListe
                // All details blocks are flattened into one list, in document order.
                foreach (XElement statusabfrage in eintrag.Elements("StatusabfrageDetails").Elements())
                {
                    // A boolean attribute other than "true" or "false" in any case makes
                    // Convert.ToBoolean throw, and the whole entry then fails in the catch.
                    StatusabfrageEintrag statusabfrageEintrag = new StatusabfrageEintrag
                    {
                        eXTraServer = (statusabfrage.Attribute("eXTraServer") != null) ? ProtokollConvert.ToeXTraServer(statusabfrage.Attribute("eXTraServer").Value) : Konstanten.eXTra.eXTraServerTyp.Unbekannt,
                        Url = (statusabfrage.Attribute("Url") != null) ? statusabfrage.Attribute("Url").Value : string.Empty,
                        AbsenderId = (statusabfrage.Attribute("AbsenderId") != null) ? statusabfrage.Attribute("AbsenderId").Value : string.Empty,
                        DatenannahmeStelle = (statusabfrage.Attribute("DatenannahmeStelle") != null) ? statusabfrage.Attribute("DatenannahmeStelle").Value : string.Empty,
                        Verfahren = (statusabfrage.Attribute("Verfahren") != null) ? statusabfrage.Attribute("Verfahren").Value : string.Empty,
                        RequestId = (statusabfrage.Attribute("RequestId") != null) ? statusabfrage.Attribute("RequestId").Value : string.Empty,
                        ResponseId = (statusabfrage.Attribute("ResponseId") != null) ? statusabfrage.Attribute("ResponseId").Value : string.Empty,
                        ReportCode = (statusabfrage.Attribute("ReportCode") != null) ? statusabfrage.Attribute("ReportCode").Value : string.Empty,
                        ReportText = (statusabfrage.Attribute("ReportText") != null) ? statusabfrage.Attribute("ReportText").Value : string.Empty,
                        AnnahmeBestaetigt = (statusabfrage.Attribute("AnnahmeBestaetigt") != null) && Convert.ToBoolean(statusabfrage.Attribute("AnnahmeBestaetigt").Value)
                    };

                    if (protokollEintrag.StatusabfrageListe == null)
                    {
                        protokollEintrag.StatusabfrageListe = new List<StatusabfrageEintrag>();
                    }

                    protokollEintrag.StatusabfrageListe.Add(statusabfrageEintrag);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception yields false with the message, and protokollEintrag may then be
                // partly filled.
                err = string.Format(StringHelper.FormatProvider, "Der Protkolleintrag kann nicht gefüllt werden! {0}", ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>Liest die Protokolleinträge aus der Protokolldatei.</summary>
        /// <param name="err">Die Fehlermeldung.</param>
        /// <returns>Die Protokolleinträge; oder NULL wenn ein Fehler auftrat.</returns>
		public List<ProtokollEintrag> AlleProtokolleintraegeLesen(out string err)
		{
			List<ProtokollEintrag> protokolleintrage = null;
			err = string.Empty;

			// A missing file returns null with an empty err; callers can tell it from a read
			// failure only by err.
			if (!File.Exists(_protokollDatei))
			{
				return null;
			}

			try
			{
				XDocument document = XDocument.Load(_protokollDatei);

				XElement protokoll = document.Root;
				// Applies the same limits as on write, so the returned list holds at most
				// RestAnzahlProtokolleintraege entries once the maximum is exceeded.
				if (!KuerzeProtokollDatei(ref protokoll, out err))
				{
					return null;
				}

				foreach (XElement eintrag in protokoll.Elements())
				{
					ProtokollEintrag protokollEintrag;
					// A single unconvertible entry aborts the read and returns null, not the
					// entries read so far.
					if (!ProtokolleintragFuellen(eintrag, out protokollEintrag, out err))
					{
						err = string.Format(StringHelper.FormatProvider, "Ein Protokolleintrag kann nicht gelesen werden! {0}", err);
						return null;
					}

                    // The list is created with the first entry, so a file with an empty root also
                    // returns null with an empty err.
                    if (protokolleintrage == null)
                    {
                        protokolleintrage = new List<ProtokollEintrag>();
                    }

                    protokolleintrage.Add(protokollEintrag);
				}
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Protokolleinträge können nicht gelesen werden! {0}", ex.Message);
				protokolleintrage = null;
			}

			return protokolleintrage;
		}

        /// <summary>Löscht einen Protokolleintrag.</summary>
        /// <param name="guid">Die Guid.</param>
        /// <param name="err">Die Fehlermeldung.</param>
        /// <returns>Der Wert.</returns>
		public ErgebnisEnum ProtokolleintragLoeschen(string guid, out string err)
		{
			err = string.Empty;

			// A null or empty Guid fails before the file is touched.
			if (string.IsNullOrEmpty(guid))
			{
				err = "Die Guid des zu löschenden Protokolleintrags wurde nicht angegeben!";
				return ErgebnisEnum.FehlGeschlagen;
			}

			if (!File.Exists(_protokollDatei))
			{
				return ErgebnisEnum.DatensatzNichtVorhanden;
			}

			try
			{
				XDocument document = XDocument.Load(_protokollDatei);

				// Searches the children of the root element; only the first entry with this Guid
				// is removed.
				XElement eintrag = document.Elements().Elements().FirstOrDefault(p =>
				    {
				        XElement element = p.Element("Guid");
				        return (element != null) && (element.Value == guid);
				    });
			    // The file is saved only when an entry was removed.
			    if (eintrag != null)
				{
					eintrag.Remove();
					document.Save(_protokollDatei);
				}
				else
				{
					err = string.Format(StringHelper.FormatProvider, "Der Protokolleintrag mit der Guid \"{0}\" existiert nicht!", guid);
					return ErgebnisEnum.DatensatzNichtVorhanden;
				}
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Der Protokolleintrag mit der Guid \"{0}\" kann nicht gelöscht werden! {1}", guid, ex.Message);
				return ErgebnisEnum.FehlGeschlagen;

			}

			return ErgebnisEnum.Erfolgreich;
		}

        /// <summary>Löscht Protokolleinträge.</summary>
        /// <param name="guidListe">Die Guid-Liste.</param>
        /// <param name="err">Die Fehlermeldung.</param>
        /// <returns>Der Wert.</returns>
		public ErgebnisEnum ProtokolleintragLoeschen(List<string> guidListe, out string err)
		{
			err = string.Empty;

			// A null list and an empty list both fail with the same message.
			if (guidListe == null)
			{
				err = "Die Guids der zu löschenden Protokolleinträge wurden nicht angegeben!";
				return ErgebnisEnum.FehlGeschlagen;
			}

			if (guidListe.Count == 0)
			{
				err = "Die Guids der zu löschenden Protokolleinträge wurden nicht angegeben!";
				return ErgebnisEnum.FehlGeschlagen;
			}

			if (!File.Exists(_protokollDatei))
			{
				return ErgebnisEnum.DatensatzNichtVorhanden;
			}

			// The load is outside the try, so an unreadable file makes this method throw to its
			// caller instead of returning a result.
			XDocument document = XDocument.Load(_protokollDatei);
			ErgebnisEnum resultat = ErgebnisEnum.Erfolgreich;

			// Removes each Guid in turn, and stops at the first Guid that is not found. Example:
			// for A, B and C with B missing, A is removed, C stays, the file is saved and the
			// result is DatensatzNichtVorhanden.
			foreach (var guid in guidListe)
			{
				try
				{
					XElement eintrag = document.Elements().Elements().FirstOrDefault(p =>
					    {
					        XElement element = p.Element("Guid");
					        return (element != null) && (element.Value == guid);
					    });
                    if (eintrag != null)
					{
						eintrag.Remove();
					}
					else
					{
						// err names only the first missing Guid; removals done before it are kept.
						err = string.Format(StringHelper.FormatProvider, "Der Protokolleintrag mit der Guid \"{0}\" existiert nicht!", guid);
						resultat = ErgebnisEnum.DatensatzNichtVorhanden;
						break;
					}
				}
				catch (Exception ex)
				{
					// An exception for one Guid sets the failure but the loop continues with the
					// next Guid.
					err = string.Format(StringHelper.FormatProvider, "Der Protokolleintrag mit der Guid \"{0}\" kann nicht gelöscht werden! {1}", guid, ex.Message);
					resultat = ErgebnisEnum.FehlGeschlagen;
				}
			}

			// The document is saved whatever the result, including partial removals and the case
			// where nothing changed.
			document.Save(_protokollDatei);

			return resultat;
		}

		#endregion

        #region generelle/hilfreiche Methoden

	    /// <summary>Setzt ein Root-Element für die Fehlerrückmeldungen.</summary>
	    /// <param name="rootElement">Das Element.</param>
	    /// <param name="elementName">Der Element-Name.</param>
	    /// <param name="inhalt">Der Inhalt.</param>
	    /// <param name="elementAktualisieren">Wahr wenn das Element aktualisiert werden soll, falsch wenn hinzugefügt werden soll.</param>
	    /// <returns>Das XElement.</returns>
        private static XElement SetElement(ref XElement rootElement, string elementName, object inhalt, bool elementAktualisieren)
        {
            // With a null root a new "Eintrag" element is created and handed back through ref;
            // ProtokolleintragSchreiben creates new entries this way.
            if (rootElement == null)
            {
                rootElement = new XElement(new XElement("Eintrag"));
            }

            // true updates the direct child of that name. false searches nested "Eintrag" elements
            // lacking the child; entries normally contain none, so the value is appended as a new
            // child.
            XElement element = !elementAktualisieren
                               ? rootElement.Descendants("Eintrag").Where(x => !x.Elements(elementName).Any()).FirstOrDefault()
                               : rootElement.Element(elementName);

            if (element != null)
            {
                // Empty content removes the found child and returns null, so an update can delete
                // a stored value.
                if (string.IsNullOrEmpty(inhalt != null ? inhalt.ToString() : null))
                {
                    element.Remove();
                    return null;
                }

                // Objects are written through their text form; enum values thus appear by name,
                // which ProtokollConvert matches back.
                element.SetValue(inhalt);
            }
            else
            {
                // Empty content with no existing child writes nothing and returns null.
                if (string.IsNullOrEmpty(inhalt != null ? inhalt.ToString() : null))
                {
                    return null;
                }

                element = new XElement(elementName, inhalt);

                rootElement.Add(element);
            }

            return element;
        }

        /// <summary>Setzt ein Attribut.</summary>
        /// <param name="element">Das Element.</param>
        /// <param name="attributName">Der Name des Attributs.</param>
        /// <param name="attributInhalt">Der Attributinhalt.</param>
		private static void SetAttribut(ref XElement element, string attributName, object attributInhalt)
		{
			// The element must not be null. A new attribute is added only for non-empty content,
			// and booleans are written as "true" or "false".
			if (element.Attribute(attributName) == null)
			{
				if (string.IsNullOrEmpty(attributInhalt != null ? attributInhalt.ToString() : null))
				{
					return;
				}

				XAttribute attr = new XAttribute(attributName, attributInhalt);

				element.Add(attr);
			}
			else
			{
                // For an existing attribute, empty content removes it, because SetAttributeValue
                // with null deletes the attribute; other content replaces its value.
                if (string.IsNullOrEmpty(attributInhalt != null ? attributInhalt.ToString() : null))
				{
					element.SetAttributeValue(attributName, null);
				}
				else
				{
					element.SetAttributeValue(attributName, attributInhalt);
				}
			}
		}

        /// <summary>Legt ggf. eine Protokolldatei an.</summary>
        /// <param name="err">Die Fehlermeldung.</param>
        /// <returns>true wenn Anlegen erfolgreich; sonst false.</returns>
		private bool ProtokollDateiAnlegen(out string err)
		{
			err = string.Empty;

			string errDel;

			// Reset first, so a failed creation leaves no document from an earlier write.
			_protokollDocument = null;

			// The message output is discarded; loading below proceeds whatever that call reports.
			Helper.LoescheSchreibschutz(_protokollDatei, out errDel);

			try
			{
				// A readable existing file is used as it is.
				_protokollDocument = XDocument.Load(_protokollDatei);
				return true;
			}
			catch
			{
				try
				{
					if (File.Exists(_protokollDatei))
					{
						// An unreadable file is renamed with a millisecond timestamp appended to
						// its full name, so it is kept apart. A failed rename is ignored, and the
						// save below then overwrites the file.
						File.Move(_protokollDatei, string.Format(StringHelper.FormatProvider, "{0}_{1:yyyyMMdd_HHmmssfff}", _protokollDatei, DateTime.Now));
					}
				}
				catch
				{
				}
			}

			try
			{
                // The new document has an XML declaration, a comment and an empty "Protokoll"
                // root, the element the write methods add entries to.
                _protokollDocument = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), new XComment("dakota Protokoll"), new XElement("Protokoll"));

				_protokollDocument.Save(_protokollDatei);

				return true;
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Protokolldatei \"{0}\" kann nicht angelegt werden! {1}", _protokollDatei, ex.Message);
				return false;
			}
		}

        /// <summary>Legt eine Protokolldatei zu Backup-Zwecken an.</summary>
        /// <param name="xDocument">Das XDocument.</param>
        /// <param name="dateiName">Der Dateiname.</param>
        /// <param name="err">Die Fehlermeldung.</param>
        /// <returns>true wenn Anlegen erfolgreich; sonst false.</returns>
		private bool ProtokollBackupAnlegen(out XDocument xDocument, out string dateiName, out string err)
		{
			err = string.Empty;
			xDocument = null;
			dateiName = string.Empty;

			string dumm;

			try
			{
                // The name has second precision, so two trims within the same second use the same
                // backup file.
                dateiName = Path.Combine(_protokollVerzeichnis, string.Format("Protokoll_{0:yyyyMMdd_HHmmss}.xml", DateTime.Now));
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Der Dateiname für die ausgelagerten Protokolleinträge kann nicht ermittelt werden! {0}", ex.Message);
				return false;
			}

			// The message output is discarded, as when opening the main file.
			Helper.LoescheSchreibschutz(dateiName, out dumm);

			try
			{
				// An existing backup with this name is loaded, so its entries are kept and the
				// moved entries are appended.
				xDocument = XDocument.Load(dateiName);
                return true;
			}
			catch
			{
				try
				{
					if (File.Exists(dateiName))
					{
						// An unreadable backup is renamed with a millisecond suffix before a new
						// one is created under the original name; rename errors are ignored.
						File.Move(dateiName, string.Format(StringHelper.FormatProvider, "{0}_{1:yyyyMMdd_HHmmssfff}", dateiName, DateTime.Now));
					}
				}
				catch
				{
				}
			}

			try
			{
                // A fresh backup has the same structure as the main file, so its entries can be
                // read the same way.
                xDocument = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), new XComment("dakota Protokoll"), new XElement("Protokoll"));

				xDocument.Save(dateiName);

				return true;
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei für die ausgelagerten Protokolleinträge \"{0}\" kann nicht angelegt werden! {1}", dateiName, ex.Message);
				return false;
			}
		}

        /// <summary>Prüft die Protokoll-Werte.</summary>
        /// <param name="protokollEintrag">Der Protokolleintrag.</param>
        /// <param name="err">Die Fehlermeldung.</param>
        /// <returns>Der Wert.</returns>
		private static bool PruefeProtokollWerte(ProtokollEintrag protokollEintrag, out string err)
		{
			err = string.Empty;

			// The four checks run in order, and only the first failure's message is returned.
			if (string.IsNullOrEmpty(protokollEintrag.Guid))
			{
				err = "Die GUID des Protokolleintrags wurde nicht angegeben!";
				return false;
			}

			if (protokollEintrag.Zeitpunkt == null)
			{
				err = "Der Zeitpunkt des Protokolleintrags wurde nicht angegeben!";
				return false;
			}

			if (string.IsNullOrEmpty(protokollEintrag.Dateiname))
			{
				err = "Der Dateiname des Protokolleintrags wurde nicht angegeben!";
				return false;
			}

			if (protokollEintrag.Aktion == Konstanten.AktionEnum.Nichts)
			{
				err = "Die Aktion des Protokolleintrags wurde nicht angegeben!";
				return false;
			}

			return true;
		}
        #endregion
    }
}
