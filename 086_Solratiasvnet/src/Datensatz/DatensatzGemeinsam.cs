/*
 * Base for fixed-width record types: it holds the raw line, the record type, the minimum length
 * and the common header fields. The Set methods fill those fields through the shared CFeld helper.
 * SetKennung requires the read identifier to equal the record type's enum name. Version numbers
 * are checked against MaxVersionNr, so MaxVersionNr must be set before SetVersionsNr or
 * GetVersionsNr runs. AssertMinSatzLaenge checks the line length and the declared minimum length.
 */
using System;
using System.Linq;
using System.Globalization;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
	public class DatensatzGemeinsam
	{
		internal string MaxVersionNr { get; set; }

        protected CDatensatz.DatenSatzTyp SatzTyp { get; set; }
        public string Zeile { get; protected set; }
        protected int MinSatzLaenge { get; set; }
        protected string DbfeContainer { get; set; }

        /// <summary>
        /// Returns the enum name in upper case, using the invariant culture, when satzTyp is a
        /// defined value. An undefined value such as 99 returns an error message containing "(99)"
        /// instead of throwing, and SetKennung then rejects any identifier compared against it.
        /// </summary>
        protected string GetSatzTyp(CDatensatz.DatenSatzTyp satzTyp)
		{
			foreach (CDatensatz.DatenSatzTyp item in from CDatensatz.DatenSatzTyp datenSatzTyp in Enum.GetValues(typeof(CDatensatz.DatenSatzTyp)).Cast<CDatensatz.DatenSatzTyp>()
				where datenSatzTyp == satzTyp
				select datenSatzTyp)
			{
				return item.ToString().ToUpper(CultureInfo.InvariantCulture);
			}
			return $"Datensatztyp \"{satzTyp}\" ({Convert.ToInt32(satzTyp)}) ist unbekannt!";
		}

		internal void SetKennung(string name, int index)
		{
			Kennung = CFeldHelper.GetFieldValueToString(name, index);
			// The comparison ignores case, so an identifier read in lower case still matches the
			// upper-case type name.
			if (string.Compare(Kennung, GetSatzTyp(SatzTyp), StringComparison.InvariantCultureIgnoreCase) != 0)
			{
				throw new Exception("Die Kennung ist ungültig, da sie nicht \"" + GetSatzTyp(SatzTyp) + "\" enthält!");
			}
		}

		internal void SetVerfahrensmerkmal(string name, int index)
		{
			Verfahrensmerkmal = CFeldHelper.GetFieldValueToString(name, index);
		}

		internal void SetBbnrAbsender(string name, int index)
		{
			BbnrAbsender = CFeldHelper.GetFieldValueToString(name, index);
		}

		internal void SetBbnrEmpfaenger(string name, int index)
		{
			BbnrEmpfaenger = CFeldHelper.GetFieldValueToString(name, index);
		}

		internal void SetDatumErstellung(string name, int index)
		{
			ErstellDatum = CFeldHelper.GetFieldValueToString(name, index);
		}

		internal void SetDateiFolgeNummer(string name, int index)
		{
			DateiFolgeNummer = CFeldHelper.GetFieldValueToString(name, index);
		}

		internal void SetVersionsNr(string name, int index)
		{
			VersionsNr = CFeldHelper.GetFieldValueToString(name, index);
			AssertIsValidVersion(VersionsNr, MaxVersionNr);
		}

		internal string GetVersionsNr(string value, int startIdx, int endIdx)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				throw new ArgumentOutOfRangeException("value", "Der Wert darf nicht leer sein!");
			}
			if (startIdx - 1 < 0)
			{
				throw new ArgumentOutOfRangeException("startIdx", "Der Wert darf nicht kleiner als 1 sein!");
            }
			if(endIdx < startIdx)
			{
				throw new ArgumentOutOfRangeException("endIdx", "Der Wert darf nicht kleiner als der Wert von startIdx sein!");
			}
			// Positions are 1-based and inclusive: startIdx 3 and endIdx 5 give Substring(2, 3),
			// which is characters 3 to 5. An endIdx beyond the length of value makes Substring
			// throw.
			string text = value.Substring(startIdx - 1, endIdx - (startIdx - 1));
			if (string.IsNullOrWhiteSpace(text))
			{
				throw new ArgumentOutOfRangeException("versionsNr", "Der Wert darf nicht leer sein!");
			}
			AssertIsValidVersion(text, MaxVersionNr);
			return text;
		}

		private void AssertIsValidVersion(string versionsNr, string maxVersionsNr)
		{
			// The ordinal comparison goes character by character, so it orders versions
			// numerically only when they have the same width, for example "02" against "03".
			if (string.Compare(versionsNr, maxVersionsNr, StringComparison.Ordinal) <= 0)
			{
				return;
			}
			throw new ArgumentOutOfRangeException("Die Version " + versionsNr + " des \"" + GetSatzTyp(SatzTyp) + "\" wird nicht unterstützt. Die letzte unterstützte Version ist " + maxVersionsNr);
		}

		internal void AssertMinSatzLaenge(int stelleBis)
		{
			// The line must be at least MinSatzLaenge characters long; any longer content is
			// accepted.
			if (Zeile.Length < MinSatzLaenge)
			{
				throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" muss mindestens {MinSatzLaenge} Zeichen enthalten!");
			}
            // stelleBis is the caller's last field position. Even a long enough line fails if
            // MinSatzLaenge was declared differently.
            if(MinSatzLaenge != stelleBis)
            {
                throw new ArgumentException($"Die Mindestsatzlänge des \"{GetSatzTyp(SatzTyp)}\" ist falsch definiert ({MinSatzLaenge} statt {stelleBis})");
            }
        }

		public string Kennung { get; set; }
		public string Verfahrensmerkmal { get; set; }
		public string BbnrAbsender { get; set; }
		public string BbnrEmpfaenger { get; set; }
		public string ErstellDatum { get; set; }
		public string DateiFolgeNummer { get; set; }
		public string VersionsNr { get; set; }

		/// <summary>
		/// Every Set method reads its value through this single shared instance.
		/// </summary>
		internal CFeld CFeldHelper = new CFeld(string.Empty, 0);
	}
}
