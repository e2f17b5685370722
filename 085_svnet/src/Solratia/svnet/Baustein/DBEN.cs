/*
 * Parses a 123-character DBEN block from a text line into string properties, using one of two
 * column layouts chosen by the DBSA version passed in. Both layouts have the same total length and
 * identical ranges from position 93 on. Version "02" or "03" maps some ranges to reserve fields,
 * while any other version, including null, maps them to tax and TAETIGKEITS-SC fields. The
 * constructor builds a CFeld table whose entries carry setter callbacks, checks the input and the
 * table, and then runs the callbacks in order against the shared CFeldHelper. Properties whose
 * field is not in the chosen layout, or that come after a failed KE check, are left null.
 */
using System;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
	/// <summary>
	/// Klasse für DBEN
	/// </summary>
	public class DBEN : BausteinGemeinsam

	{
		#region Konstruktor

		/// <summary>
		/// Konstruktor Klasse DBEN
		/// </summary>
		/// <param name="zeile">Ein String (der Baustein)</param>
		/// <param name="offset">Die Anfangsposition in der Zeile</param>
		/// <param name="dbsaVersion">Die Version des DBSA</param>
		public DBEN(String zeile, Int32 offset, string dbsaVersion)
			: base()
		{
			// SteinTyp is set first because the error messages read it through GetSteinTyp.
			SteinTyp = BauSteinTyp.DBEN;
			if (String.IsNullOrEmpty(zeile))
			{
				throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
			}

			// Laenge is not set here but inside each layout branch, which must happen before the
			// length checks below.
			OffSet = offset;
			MaxAnzahl = 99;
			Anzahl = 1;
			Zeile = zeile;

			CFeld feld = new CFeld(Zeile, OffSet);

			// versionsabhängigkeit
			if (dbsaVersion != null && (dbsaVersion == "02" || dbsaVersion == "03"))
			{
				// In this layout positions 21-29, 31-50 and 81-92 are reserve fields. As a result
				// TaetigkeitsSchluessel, both SummeSteuerBrutto values,
				// ArtDesSteuerpflichtigenSonstigenBezuges and SteuerpflichtigerSonstigerBezug stay
				// null.
				Laenge = 123;

				feld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
				feld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT BEGINN", SetMeldemonatBeginn));
				feld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT ENDE", SetMeldemonatEnde));
				// Positions 21-29 are read as alphanumeric RESERVE1 here, while the other layout
				// reads the same nine positions as numeric TAETIGKEITS-SC.
				feld.Add(new CFeld.Feld(21, 29, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RESERVE1", SetReserve1));
				feld.Add(new CFeld.Feld(30, 30, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "KENNZ RECHTSKREIS", SetRechtskreis));
				// RESERVE2 spans 31 to 50, the 20 positions that the other layout splits into two
				// 10-digit sums.
				feld.Add(new CFeld.Feld(31, 50, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RESERVE2", SetReserve2));
				feld.Add(new CFeld.Feld(51, 60, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME SV-BRUTTO LFD", SetSvBruttoLaufend));
				feld.Add(new CFeld.Feld(61, 70, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME SV-BRUTTO EINMAL", SetSvBruttoEinmal));
				feld.Add(new CFeld.Feld(71, 80, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "FIKTIVES BRUTTO", SetFiktivesBrutto));
				// RESERVE3 spans 81 to 92, that is 12 positions, which the other layout splits
				// into 2 plus 10.
				feld.Add(new CFeld.Feld(81, 92, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "RESERVE3", SetReserve3));
				// From position 93 to the end, this layout matches the other branch field by
				// field.
				feld.Add(new CFeld.Feld(93, 95, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BESCHEINIGTE TATSAECHLICHE URLAUBSTAGE", SetBescheinigteTatsaechlicheUrlaubstage));
				feld.Add(new CFeld.Feld(96, 105, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "URLAUBSENTGELT", SetUrlaubsEntgelt));
				feld.Add(new CFeld.Feld(106, 106, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "GEZAHLTES URLAUBSENTGELT", SetGezahltesUrlaubsEntgelt));
				feld.Add(new CFeld.Feld(107, 107, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MINDERUNG DES ARBEITSENTGELTES", SetMinderungDesArbeitsentgelts));
				feld.Add(new CFeld.Feld(108, 115, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BEGINN DER MINDERUNG", SetBeginnMinderung));
				feld.Add(new CFeld.Feld(116, 123, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ENDE DER MINDERUNG", SetEndeMinderung));
			}
			else
			{
				// Any version other than "02" or "03", including null or an unknown string, uses
				// this layout. It fills the tax fields, and Reserve1 to Reserve3 stay null.
				Laenge = 123;

				feld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
				feld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT BEGINN", SetMeldemonatBeginn));
				feld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT ENDE", SetMeldemonatEnde));
				// The same nine positions as RESERVE1 in the other layout, but declared numeric.
				feld.Add(new CFeld.Feld(21, 29, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "TAETIGKEITS-SC", SetTaetigkeitsSchluessel));
				feld.Add(new CFeld.Feld(30, 30, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "KENNZ RECHTSKREIS", SetRechtskreis));
				feld.Add(new CFeld.Feld(31, 40, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME STEUERBRUTTO LFD", SetSummeSteuerBruttoLaufend));
				feld.Add(new CFeld.Feld(41, 50, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME STEUERBRUTTO SONST", SetSummeSteuerBruttoSonst));
				feld.Add(new CFeld.Feld(51, 60, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME SV-BRUTTO LFD", SetSvBruttoLaufend));
				feld.Add(new CFeld.Feld(61, 70, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SUMME SV-BRUTTO EINMAL", SetSvBruttoEinmal));
				feld.Add(new CFeld.Feld(71, 80, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "FIKTIVES BRUTTO", SetFiktivesBrutto));
				// 81-82 with width 2 and 83-92 with width 10 together cover the same 12 positions
				// as RESERVE3.
				feld.Add(new CFeld.Feld(81, 82, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ART DES STEUERPFLICHTIGEN SONSTIGEN BEZUGES", SetArtDesSteuerpflichtigenSonstigenBezuges));
				feld.Add(new CFeld.Feld(83, 92, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STEUERPFLICHTIGER SONSTIGER BEZUG", SetSteuerpflichtigerSonstigerBezug));
				feld.Add(new CFeld.Feld(93, 95, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BESCHEINIGTE TATSAECHLICHE URLAUBSTAGE", SetBescheinigteTatsaechlicheUrlaubstage));
				feld.Add(new CFeld.Feld(96, 105, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "URLAUBSENTGELT", SetUrlaubsEntgelt));
				feld.Add(new CFeld.Feld(106, 106, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "GEZAHLTES URLAUBSENTGELT", SetGezahltesUrlaubsEntgelt));
				feld.Add(new CFeld.Feld(107, 107, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MINDERUNG DES ARBEITSENTGELTES", SetMinderungDesArbeitsentgelts));
				feld.Add(new CFeld.Feld(108, 115, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BEGINN DER MINDERUNG", SetBeginnMinderung));
				// The last range ends at 123, which the check below compares with Laenge.
				feld.Add(new CFeld.Feld(116, 123, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ENDE DER MINDERUNG", SetEndeMinderung));
			}

			// A line shorter than 123 characters is rejected before any value is read.
			if (Zeile.Length < Laenge)
			{
				throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
			}
			// Both branches set Laenge to 123 and end their table at 123, so this fails only if
			// one branch's table or length is edited out of step.
			if (Laenge != feld.Felder[feld.Felder.Count - 1].StelleBis)
			{
				throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
			}
			// Must be assigned before the loop, because every setter reads through CFeldHelper.
			CFeldHelper = feld;
			foreach (CFeld.Feld t in feld.Felder)
			{
				// The first entry is always KE, so SetKennung runs before any other setter.
				t.Setter(t.Name, 0);
				// As soon as KennungKorrekt is false after a setter, parsing stops and the later
				// properties remain null.
				if (!KennungKorrekt) {
					return;
				}
			}
		}

		#endregion Konstruktor

		#region Eigenschaften

		#region public

		/// <summary>
		/// Das MeldemonatBeginn des Steintyps
		/// </summary>
		public String MeldemonatBeginn
		{
			// Filled in both layouts from positions 5 to 12.
			get; private set;
		}

		/// <summary>
		/// Das MeldemonatEnde des Steintyps
		/// </summary>
		public String MeldemonatEnde
		{
			get; private set;
		}

		/// <summary>
		/// Das TaetigkeitsSchluessel des Steintyps
		/// </summary>
		public String TaetigkeitsSchluessel
		{
			// Filled only when the version is neither "02" nor "03"; otherwise null.
			get; private set;
		}

		/// <summary>
		/// Das Rechtskreis des Steintyps
		/// </summary>
		public String Rechtskreis
		{
			get; private set;
		}

		/// <summary>
		/// Das SummeSteuerBruttoLaufend des Steintyps
		/// </summary>
		public String SummeSteuerBruttoLaufend
		{
			// Filled only outside versions "02" and "03", from positions 31 to 40.
			get; private set;
		}

		/// <summary>
		/// Das SummeSteuerBruttoSonst des Steintyps
		/// </summary>
		public String SummeSteuerBruttoSonst
		{
			// Filled only outside versions "02" and "03", from positions 41 to 50.
			get; private set;
		}

		/// <summary>
		/// Das SvBruttoLaufend des Steintyps
		/// </summary>
		public String SvBruttoLaufend
		{
			// Read from positions 51 to 60 in both layouts.
			get; private set;
		}

		/// <summary>
		/// Das SvBruttoEinmal des Steintyps
		/// </summary>
		public String SvBruttoEinmal
		{
			get; private set;
		}

		/// <summary>
		/// Das FiktivesBrutto des Steintyps
		/// </summary>
		public String FiktivesBrutto
		{
			get; private set;
		}

		/// <summary>
		/// Das ArtDesSteuerpflichtigenSonstigenBezuges des Steintyps
		/// </summary>
		public String ArtDesSteuerpflichtigenSonstigenBezuges
		{
			// Filled only outside versions "02" and "03", from positions 81 to 82.
			get; private set;
		}

		/// <summary>
		/// Das SteuerpflichtigerSonstigerBezug des Steintyps
		/// </summary>
		public String SteuerpflichtigerSonstigerBezug
		{
			// Filled only outside versions "02" and "03", from positions 83 to 92.
			get; private set;
		}

		/// <summary>
		/// Das BescheinigteTatsaechlicheUrlaubstage des Steintyps
		/// </summary>
		public String BescheinigteTatsaechlicheUrlaubstage
		{
			get; private set;
		}

		/// <summary>
		/// Das UrlaubsEntgelt des Steintyps
		/// </summary>
		public String UrlaubsEntgelt
		{
			get; private set;
		}

		/// <summary>
		/// Das GezahltesUrlaubsEntgelt des Steintyps
		/// </summary>
		public String GezahltesUrlaubsEntgelt
		{
			get; private set;
		}

		/// <summary>
		/// Das MinderungDesArbeitsentgelts des Steintyps
		/// </summary>
		public String MinderungDesArbeitsentgelts
		{
			get; private set;
		}

		/// <summary>
		/// Das BeginnMinderung des Steintyps
		/// </summary>
		public String BeginnMinderung
		{
			get; private set;
		}

		/// <summary>
		/// Das EndeMinderung des Steintyps
		/// </summary>
		public String EndeMinderung
		{
			get; private set;
		}

		/// <summary>
		/// Das Reserve 1 des Steintyps
		/// </summary>
		public String Reserve1
		{
			// Filled only for version "02" or "03"; null for every other version.
			get; private set;
		}

		/// <summary>
		/// Das Reserve 2 des Steintyps
		/// </summary>
		public String Reserve2
		{
			// Filled only for version "02" or "03", from positions 31 to 50.
			get; private set;
		}

		/// <summary>
		/// Das Reserve 3 des Steintyps
		/// </summary>
		public String Reserve3
		{
			// Filled only for version "02" or "03", from positions 81 to 92.
			get; private set;
		}

		#endregion public

		#endregion Eigenschaften

		#region private

		/// <summary>
		/// Each setter here reads its value by field name and index from CFeldHelper and stores the
		/// returned text as is, even for fields declared numeric.
		/// </summary>
		private void SetMeldemonatBeginn(String name, Int32 index)
		{
			MeldemonatBeginn = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetMeldemonatEnde(String name, Int32 index)
		{
			MeldemonatEnde = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Registered only in the table for versions other than "02" and "03", so it is never
		/// called for those two versions.
		/// </summary>
		private void SetTaetigkeitsSchluessel(String name, Int32 index)
		{
			TaetigkeitsSchluessel = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetRechtskreis(String name, Int32 index)
		{
			Rechtskreis = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Like the setter below, this is used only by the table for versions other than "02" and
		/// "03".
		/// </summary>
		private void SetSummeSteuerBruttoLaufend(String name, Int32 index)
		{
			SummeSteuerBruttoLaufend = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetSummeSteuerBruttoSonst(String name, Int32 index)
		{
			SummeSteuerBruttoSonst = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetSvBruttoLaufend(String name, Int32 index)
		{
			SvBruttoLaufend = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetSvBruttoEinmal(String name, Int32 index)
		{
			SvBruttoEinmal = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetFiktivesBrutto(String name, Int32 index)
		{
			FiktivesBrutto = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// This and SetSteuerpflichtigerSonstigerBezug are also limited to versions other than "02"
		/// and "03".
		/// </summary>
		private void SetArtDesSteuerpflichtigenSonstigenBezuges(String name, Int32 index)
		{
			ArtDesSteuerpflichtigenSonstigenBezuges = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetSteuerpflichtigerSonstigerBezug(String name, Int32 index)
		{
			SteuerpflichtigerSonstigerBezug = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetBescheinigteTatsaechlicheUrlaubstage(String name, Int32 index)
		{
			BescheinigteTatsaechlicheUrlaubstage = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetUrlaubsEntgelt(String name, Int32 index)
		{
			UrlaubsEntgelt = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetGezahltesUrlaubsEntgelt(String name, Int32 index)
		{
			GezahltesUrlaubsEntgelt = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetMinderungDesArbeitsentgelts(String name, Int32 index)
		{
			MinderungDesArbeitsentgelts = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetBeginnMinderung(String name, Int32 index)
		{
			BeginnMinderung = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetEndeMinderung(String name, Int32 index)
		{
			EndeMinderung = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Registered only in the "02"/"03" table, so for any other version Reserve1 stays null.
		/// </summary>
		private void SetReserve1(String name, Int32 index)
		{
			Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetReserve2(String name, Int32 index)
		{
			Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
		}
		/// <summary>
		/// Like SetReserve1 and SetReserve2, this is used only when the version is "02" or "03".
		/// </summary>
		private void SetReserve3(String name, Int32 index)
		{
			Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
		}
		#endregion private
	}
}
