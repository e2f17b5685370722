/*
 * Describes a fixed-width line layout as an ordered list of fields with 1-based inclusive
 * positions and reads their values out of one stored line. Fields must be added end to end; a
 * value is located by an offset, plus an index times the total width of all fields for repeated
 * groups. The string getter trims and re-pads values, and the typed getters parse its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRATIA.svnet.Feld {
	/// <summary>
	/// Implementing IEnumerable together with the public Add lets callers fill an instance with
	/// collection-initializer syntax; enumeration walks Felder.
	/// </summary>
	public class CFeld : System.Collections.IEnumerable {
		public List<Feld> Felder;
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => Felder.GetEnumerator();
		public class Feld {
			public delegate void SetValue(string name, int index = 0);
			public readonly SetValue Setter;
			public enum DatenTyp {
				AlphaNumerisch,
				Numerisch
			}

			public enum ArtTyp {
				Pflichtangabe,
				Mussangabe,
				Kannangabe,
				MussangabeBedingungen
			}
			internal Feld(int stelleVon, int stelleBis, int laenge, DatenTyp typ, ArtTyp art, string name, SetValue setter, Baustein.BausteinGemeinsam.BauSteinTyp bauSteinTyp = Baustein.BausteinGemeinsam.BauSteinTyp.Ohne) {
				StelleVon = stelleVon;
				StelleBis = stelleBis;
				Typ = typ;
				Laenge = laenge;
				Art = art;
				Name = name;
				Setter = setter;
				BauSteinTyp = bauSteinTyp;
			}
			public int StelleVon { get; private set; }
			public int StelleBis { get; private set; }
			public DatenTyp Typ { get; private set; }
			public int Laenge { get; private set; }

			private ArtTyp Art { get; set; }
			public string Name { get; private set; }
			private Baustein.BausteinGemeinsam.BauSteinTyp BauSteinTyp { get; set; }
		}

		private string Zeile { get; set; }
		private int OffSet { get; set; }
		/// <summary>
		/// Zero means no limit on the group index; a positive value rejects any index at or above
		/// it.
		/// </summary>
		private int MaxAnzahl { get; set; }

		public CFeld(string zeile, int offset) {
			Zeile = zeile;
			OffSet = offset;
			MaxAnzahl = 0;
		}

		public CFeld(string zeile, int offset, int index) {
			Zeile = zeile;
			OffSet = offset;
			MaxAnzahl = index;
		}

		/// <summary>
		/// Felder is created here, so fields must be added before any getter is used.
		/// </summary>
		public void Add(Feld feld) {
			if (Felder == null) {
				Felder = new List<Feld>();
			}

			// Width must match the positions: StelleVon 5 and StelleBis 8 require Laenge 4.
			if (feld.Laenge != feld.StelleBis - feld.StelleVon + 1) {
				throw new ArgumentOutOfRangeException(
					$"{feld.Name}. Die Länge- und Stellenangaben sind unplausibel (Länge <> Bis - Von)!");
			}

			// Each field must start right after the previous one ends, so the layout has no gaps
			// or overlaps.
			if (Felder.Count > 0 && Felder[Felder.Count - 1].StelleBis + 1 != feld.StelleVon) {
				throw new ArgumentOutOfRangeException(
					$"{feld.Name}. Der Wert für \"StelleVon\" ist ungültig (Vorgänger.Bis +1 <> Nachfolger.Von)!");
			}

			// Names must be unique, ignoring case, since the getters look fields up by name.
			foreach (var tmp in Felder.Where(tmp => string.Compare(tmp.Name, feld.Name, StringComparison.InvariantCultureIgnoreCase) == 0)) {
				throw new ArgumentOutOfRangeException($"{feld.Name}. Der Wert für \"Name\" wurde bereits vergeben!");
			}

			Felder.Add(feld);
		}

		private static string RemoveNullChar(string input) {
			int c = 0;
			char[] returnValue = new char[input.Length];
			foreach(var item in input) {
				if (item != '\0') returnValue[c++] = item;
			}
			return new string(returnValue, 0, c);
		}


		public string GetFieldValueToString(string name) {
			return GetFieldValueToString(name, 0);
		}

		public string GetFieldValueToString(string name, int index) {
			if (string.IsNullOrEmpty(Zeile)) {
				return string.Empty;
			}

			// Total width of one group, used as the stride between repeated groups.
			int laenge = Felder.Sum(feld => feld.Laenge);

			foreach (var feld in Felder.Where(feld => string.Compare(name, feld.Name, StringComparison.InvariantCultureIgnoreCase) == 0)) {
				string value;
				if (index >= MaxAnzahl && MaxAnzahl != 0) {
					// Index darf nicht über den Max-Wert gehen ... dann liegt ein Programmier-Fehler vor
					value = string.Empty;
				} else {
					// Example: OffSet 10, total width 12, index 2, field 3..6 need a line of at
					// least 40 characters and read Substring(36, 4).
					if (Zeile.Length < OffSet + index * laenge + feld.StelleBis) {
						// falls die Zeile kürzer als erwartet ist, soll keine Exception sondern eine Leere Zeichenfolge zurückgegeben werden
						value = string.Empty;
					} else {
						value = Zeile.Substring(OffSet + index * laenge + feld.StelleVon - 1, feld.Laenge);
						value = value.Trim();
						value = RemoveNullChar(value);
						// Numeric values are left-padded with zeros, so " 42 " in a four-wide
						// field becomes "0042" and a blank one "0000"; others are right-padded
						// with spaces.
						switch (feld.Typ) {
							case CFeld.Feld.DatenTyp.Numerisch:
								value = value.PadLeft(feld.Laenge, '0');
								break;
							default:
								value = value.PadRight(feld.Laenge, ' ');
								break;
						}
					}
				}
				return value;
			}
			// es soll keine Exception geworfen werden, da die Methode auch bei optionalen Werten aufgerufen wird
			return string.Empty;
		}

		public int GetFieldValueToInt(string name) {
			return GetFieldValueToInt(name, 0);
		}

		public int GetFieldValueToInt(string name, int index) {
			// A blank numeric field parses as 0, but an empty result from an unknown name, an
			// out-of-range index or a short line fails and throws.
			if (int.TryParse(GetFieldValueToString(name, index), out int returnValue)) {
				return returnValue;
			}
			throw new Exception($"Fehler in \"{CNutzDaten.GetMethodenName()}\" beim Konvertieren des Wertes aus \"{name}\"!{Environment.NewLine}{Zeile}");
		}

		public bool GetFieldValueToBool(string name) {
			return GetFieldValueToBool(name, 0);
		}

		public bool GetFieldValueToBool(string name, int index) {
			var tmp = GetFieldValueToString(name, index);
			if (string.IsNullOrEmpty(tmp)) {
				throw new ArgumentException($"Fehler in \"{CNutzDaten.GetMethodenName()}\" beim Konvertieren des Wertes aus \"{name}\"!{Environment.NewLine}{Zeile}");
			}

			// Alphanumeric values come back padded to the field width, so only a one-character
			// field can yield true, and only for "J" or "j".
			if (tmp.Length != 1) {
				// nur ein Zeichen ist eine gültige Eingabe
				return false;
			}
			return string.Compare(tmp, "J", StringComparison.InvariantCultureIgnoreCase) == 0;
		}

		// ReSharper disable once UnusedMember.Global
		public long GetFieldValueToLong(string name) {
			return GetFieldValueToLong(name, 0);
		}

		// ReSharper disable once MemberCanBePrivate.Global
		public long GetFieldValueToLong(string name, int index) {
			if (long.TryParse(GetFieldValueToString(name, index), out long returnValue)) {
				return returnValue;
			}
			throw new Exception($"Fehler in \"{CNutzDaten.GetMethodenName()}\" beim Konvertieren des Wertes aus \"{name}\"!{Environment.NewLine}{Zeile}");
		}
	}
}
