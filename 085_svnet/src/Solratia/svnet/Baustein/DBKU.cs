/*
 * Parses one fixed-width DBKU record from a text line into string properties. The constructor
 * picks a field table by the version argument and adds each entry to a CFeld built over the line
 * and offset. An entry carries start and end positions, width, data type, requirement kind, name
 * and a setter delegate. After checking that the line is long enough and that the table ends
 * exactly at the record length, it stores the CFeld in CFeldHelper and runs every setter in table
 * order. Each private setter reads its field back through CFeldHelper.GetFieldValueToString and
 * fills one public property, so CFeldHelper has to be set before that loop.
 */
namespace Solratia.svnet.Baustein
{
	using System;

	/// <summary>
	/// Holds a single occurrence of the record, with MaxAnzahl and Anzahl both 1. Every data
	/// property is a string as returned by GetFieldValueToString, and any field missing from the
	/// chosen layout stays null.
	/// </summary>
	public class DBKU : BausteinGemeinsam
	{
		/// <summary>
		/// zeile must be non-empty and at least Laenge characters long, and offset is handed to
		/// CFeld together with it. versionsNrAlg selects the layout: "03" gives 103 characters,
		/// "02" gives 101, and anything else, null included, gives 62. Throws ArgumentException on
		/// an empty line, a line that is too short, or a table whose last field does not end at
		/// Laenge.
		/// </summary>
		public DBKU(string zeile, int offset, string versionsNrAlg)
		{
			// SteinTyp is set before the empty check so the error message can name the record type
			// through GetSteinTyp.
			this.SteinTyp = BauSteinTyp.DBKU;
			if (string.IsNullOrEmpty(zeile))
			{
				// A null or empty line is rejected before any field table is built or read.
				throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
			}

			this.OffSet = offset;
			// Only one occurrence is read, which is why the loop below calls every setter with
			// index 0.
			this.MaxAnzahl = 1;
			this.Anzahl = 1;
			this.Zeile = zeile;

			// The tables below are contiguous from position 1, and in each entry start + width - 1
			// equals end. For example, KE spans 1 to 4 with width 4 and ABFHOE spans 55 to 64 with
			// width 10.
			Solratia.svnet.Feld.CFeld cFeld = new Solratia.svnet.Feld.CFeld(this.Zeile, this.OffSet);

			// Any value other than "03" or "02", null included, falls through to the default
			// layout.
			switch (versionsNrAlg)
			{
				// Layout "03" has 27 fields and matches "02" up to ABFHOE at 64. It then inserts
				// UNTERNEHMENSZUGEHOER at 65 to 66, which moves every later field two places
				// right, e.g. BVEGEN from 65 to 67 and KFBZ from 101 to 103.
				case "03":
					// Must equal the end of the last entry, KFBZ at 103, or the consistency check
					// after the switch throws.
					Laenge = 103;
					cFeld.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVEND", new Feld.CFeld.Feld.SetValue(SetArbeitsVerhaeltnisEnde), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "BVENDE", new Feld.CFeld.Feld.SetValue(SetBeschaeftigungsVerhaeltnisEnde), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(21, 21, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFR", new Feld.CFeld.Feld.SetValue(SetBefristeterArbeitsVertrag), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(22, 29, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFURSP", new Feld.CFeld.Feld.SetValue(SetArbeitsVertragBefristetBis), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(30, 30, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVUWFWZ", new Feld.CFeld.Feld.SetValue(SetUnwiderruflicheFreistellungMitWeiterzahlung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(31, 38, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVUWFWZBEG", new Feld.CFeld.Feld.SetValue(SetBeginnUnwiderruflicheFreistellungMitWeiterzahlung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(39, 46, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUEAM", new Feld.CFeld.Feld.SetValue(SetEndeArbeitsverhaeltnis), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(47, 47, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVKUEDU", new Feld.CFeld.Feld.SetValue(SetKuendigungDurch), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(48, 48, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVKUEBETR", new Feld.CFeld.Feld.SetValue(SetBetriebsbedingteKuendigung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(49, 49, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUESCHUKL", new Feld.CFeld.Feld.SetValue(SetKuendigungsschutzKlage), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(50, 50, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUEAL", new Feld.CFeld.Feld.SetValue(SetKuendigungsAnlass), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(51, 51, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVENLZ", new Feld.CFeld.Feld.SetValue(SetLeistungsZahlungBeiBeendigung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(52, 53, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVENLZG", new Feld.CFeld.Feld.SetValue(SetGrundFuerUngewissheit), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(54, 54, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ABF", new Feld.CFeld.Feld.SetValue(SetAbfindung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(55, 64, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ABFHOE", new Feld.CFeld.Feld.SetValue(SetAbfindungHoeheBrutto), BauSteinTyp.Ohne));
					// Registered in layout "03" only; for other versions SetZugehoerigkeit is
					// never called and Zugehoerigkeit stays null.
					cFeld.Add(new Feld.CFeld.Feld(65, 66, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UNTERNEHMENSZUGEHOER", new Feld.CFeld.Feld.SetValue(SetZugehoerigkeit), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(67, 67, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVEGEN", new Feld.CFeld.Feld.SetValue(SetArbeitsentgeltNachEndeBv), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(68, 75, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BVEGENB", new Feld.CFeld.Feld.SetValue(SetArbeitsentgeltNachEndeBvBis), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(76, 76, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVENUAG", new Feld.CFeld.Feld.SetValue(SetUrlaubsabgeltungBeiBeendigung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(77, 79, 3, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "URLTAGEAV", new Feld.CFeld.Feld.SetValue(SetUrlaubstageNachEndeAv), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(80, 87, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVENUR", new Feld.CFeld.Feld.SetValue(SetUrlaubsDauerNachEndeAv), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(88, 97, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UAGHOE", new Feld.CFeld.Feld.SetValue(SetHoeheUrlaubsabgeltung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(98, 98, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "AVVERZ", new Feld.CFeld.Feld.SetValue(SetVerzichtAufAnsprueche), BauSteinTyp.Ohne));
					// KF, KFZE and KFBZ close layouts "03" and "02" but are absent from the
					// default layout, so their properties stay null there.
					cFeld.Add(new Feld.CFeld.Feld(99, 101, 3, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "KF", new Feld.CFeld.Feld.SetValue(SetKuendigungsFrist), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(102, 102, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "KFZE", new Feld.CFeld.Feld.SetValue(SetKuendigungsZeiteinheit), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(103, 103, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "KFBZ", new Feld.CFeld.Feld.SetValue(SetKuendigungBezugszeitpunkt), BauSteinTyp.Ohne));
					break;
				// Layout "02" has 26 fields: the "03" list without UNTERNEHMENSZUGEHOER, so BVEGEN
				// starts at 65 instead of 67.
				case "02":
					// The last entry, KFBZ, ends at 101, which the consistency check compares with
					// this value.
					Laenge = 101;
					cFeld.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVEND", new Feld.CFeld.Feld.SetValue(SetArbeitsVerhaeltnisEnde), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "BVENDE", new Feld.CFeld.Feld.SetValue(SetBeschaeftigungsVerhaeltnisEnde), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(21, 21, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFR", new Feld.CFeld.Feld.SetValue(SetBefristeterArbeitsVertrag), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(22, 29, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFURSP", new Feld.CFeld.Feld.SetValue(SetArbeitsVertragBefristetBis), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(30, 30, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVUWFWZ", new Feld.CFeld.Feld.SetValue(SetUnwiderruflicheFreistellungMitWeiterzahlung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(31, 38, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVUWFWZBEG", new Feld.CFeld.Feld.SetValue(SetBeginnUnwiderruflicheFreistellungMitWeiterzahlung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(39, 46, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUEAM", new Feld.CFeld.Feld.SetValue(SetEndeArbeitsverhaeltnis), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(47, 47, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVKUEDU", new Feld.CFeld.Feld.SetValue(SetKuendigungDurch), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(48, 48, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVKUEBETR", new Feld.CFeld.Feld.SetValue(SetBetriebsbedingteKuendigung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(49, 49, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUESCHUKL", new Feld.CFeld.Feld.SetValue(SetKuendigungsschutzKlage), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(50, 50, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUEAL", new Feld.CFeld.Feld.SetValue(SetKuendigungsAnlass), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(51, 51, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVENLZ", new Feld.CFeld.Feld.SetValue(SetLeistungsZahlungBeiBeendigung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(52, 53, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVENLZG", new Feld.CFeld.Feld.SetValue(SetGrundFuerUngewissheit), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(54, 54, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ABF", new Feld.CFeld.Feld.SetValue(SetAbfindung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(55, 64, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ABFHOE", new Feld.CFeld.Feld.SetValue(SetAbfindungHoeheBrutto), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(65, 65, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVEGEN", new Feld.CFeld.Feld.SetValue(SetArbeitsentgeltNachEndeBv), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(66, 73, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BVEGENB", new Feld.CFeld.Feld.SetValue(SetArbeitsentgeltNachEndeBvBis), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(74, 74, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVENUAG", new Feld.CFeld.Feld.SetValue(SetUrlaubsabgeltungBeiBeendigung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(75, 77, 3, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "URLTAGEAV", new Feld.CFeld.Feld.SetValue(SetUrlaubstageNachEndeAv), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(78, 85, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVENUR", new Feld.CFeld.Feld.SetValue(SetUrlaubsDauerNachEndeAv), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(86, 95, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UAGHOE", new Feld.CFeld.Feld.SetValue(SetHoeheUrlaubsabgeltung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(96, 96, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "AVVERZ", new Feld.CFeld.Feld.SetValue(SetVerzichtAufAnsprueche), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(97, 99, 3, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "KF", new Feld.CFeld.Feld.SetValue(SetKuendigungsFrist), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(100, 100, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "KFZE", new Feld.CFeld.Feld.SetValue(SetKuendigungsZeiteinheit), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(101, 101, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "KFBZ", new Feld.CFeld.Feld.SetValue(SetKuendigungBezugszeitpunkt), BauSteinTyp.Ohne));
					break;
				// The default layout has 19 fields and lacks AVBFURSP, AVKUEAM, AVENUR, UAGHOE,
				// UNTERNEHMENSZUGEHOER, KF, KFZE and KFBZ. The remaining fields are packed closer,
				// so AVUWFWZ sits at 22 instead of 30 and AVKUEDU at 31 instead of 47.
				default:
					Laenge = 62;
					cFeld.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVEND", new Feld.CFeld.Feld.SetValue(SetArbeitsVerhaeltnisEnde), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "BVENDE", new Feld.CFeld.Feld.SetValue(SetBeschaeftigungsVerhaeltnisEnde), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(21, 21, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFR", new Feld.CFeld.Feld.SetValue(SetBefristeterArbeitsVertrag), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(22, 22, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVUWFWZ", new Feld.CFeld.Feld.SetValue(SetUnwiderruflicheFreistellungMitWeiterzahlung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(23, 30, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVUWFWZBEG", new Feld.CFeld.Feld.SetValue(SetBeginnUnwiderruflicheFreistellungMitWeiterzahlung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(31, 31, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVKUEDU", new Feld.CFeld.Feld.SetValue(SetKuendigungDurch), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(32, 32, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVKUEBETR", new Feld.CFeld.Feld.SetValue(SetBetriebsbedingteKuendigung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(33, 33, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUESCHUKL", new Feld.CFeld.Feld.SetValue(SetKuendigungsschutzKlage), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(34, 34, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUEAL", new Feld.CFeld.Feld.SetValue(SetKuendigungsAnlass), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(35, 35, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVENLZ", new Feld.CFeld.Feld.SetValue(SetLeistungsZahlungBeiBeendigung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(36, 37, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVENLZG", new Feld.CFeld.Feld.SetValue(SetGrundFuerUngewissheit), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(38, 38, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ABF", new Feld.CFeld.Feld.SetValue(SetAbfindung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(39, 48, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ABFHOE", new Feld.CFeld.Feld.SetValue(SetAbfindungHoeheBrutto), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(49, 49, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVEGEN", new Feld.CFeld.Feld.SetValue(SetArbeitsentgeltNachEndeBv), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(50, 57, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BVEGENB", new Feld.CFeld.Feld.SetValue(SetArbeitsentgeltNachEndeBvBis), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(58, 58, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVENUAG", new Feld.CFeld.Feld.SetValue(SetUrlaubsabgeltungBeiBeendigung), BauSteinTyp.Ohne));
					cFeld.Add(new Feld.CFeld.Feld(59, 61, 3, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "URLTAGEAV", new Feld.CFeld.Feld.SetValue(SetUrlaubstageNachEndeAv), BauSteinTyp.Ohne));
					// AVVERZ at 62 is the last entry and matches Laenge 62.
					cFeld.Add(new Feld.CFeld.Feld(62, 62, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "AVVERZ", new Feld.CFeld.Feld.SetValue(SetVerzichtAufAnsprueche), BauSteinTyp.Ohne));
					break;
			}

			// Compares the whole line length with Laenge; the offset is not part of this
			// comparison. For example, a 101-character line passes for "02" but throws for "03".
			if (Zeile.Length < Laenge)
			{
				throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
			}

			// Guards the tables above: the last added field's StelleBis must equal Laenge, so
			// changing a layout means updating Laenge and the final entry together. Because the
			// entries are contiguous from 1, this also equals the sum of the widths, e.g. 27
			// widths adding up to 103 in "03".
			if (this.Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
			{
				throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
			}

			// Must be assigned before the loop, because every setter reads through CFeldHelper; if
			// either check above throws, no property is set at all.
			this.CFeldHelper = cFeld;

			// Setters run in table order, so SetKennung for KE always runs first, since KE opens
			// every layout.
			foreach (Solratia.svnet.Feld.CFeld.Feld feld in cFeld.Felder)
			{
				// Index 0 selects the single occurrence, and the field name is the key the setter
				// passes back to GetFieldValueToString.
				feld.Setter.Invoke(feld.Name, 0);
				// KennungKorrekt is tested after every setter, the first one included. Once it
				// reads false the loop stops and all later properties keep their default null.
				if (!this.KennungKorrekt)
				{
					break;
				}
			}
		}

		/// <summary>
		/// The setters below are reached only through the delegates registered in the field tables,
		/// never called directly in this class. Each looks up its field by the name and index it
		/// receives and stores the returned string in one property.
		/// </summary>
		private void SetArbeitsVerhaeltnisEnde(string name, int index)
		{
			this.ArbeitsVerhaeltnisEnde = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetBeschaeftigungsVerhaeltnisEnde(string name, int index)
		{
			this.BeschaeftigungsVerhaeltnisEnde = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetBefristeterArbeitsVertrag(string name, int index)
		{
			this.BefristeterArbeitsVertrag = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// AVBFURSP exists only in layouts "03" and "02", so this setter never runs for the default
		/// layout.
		/// </summary>
		private void SetArbeitsVertragBefristetBis(string name, int index)
		{
			this.ArbeitsVertragBefristetBis = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetUnwiderruflicheFreistellungMitWeiterzahlung(string name, int index)
		{
			this.UnwiderruflicheFreistellungMitWeiterzahlung = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetBeginnUnwiderruflicheFreistellungMitWeiterzahlung(string name, int index)
		{
			this.BeginnUnwiderruflicheFreistellungMitWeiterzahlung = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Bound to AVKUEAM, which the default layout omits, so EndeArbeitsverhaeltnis is only
		/// filled for "03" and "02".
		/// </summary>
		private void SetEndeArbeitsverhaeltnis(string name, int index)
		{
			this.EndeArbeitsverhaeltnis = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetKuendigungDurch(string name, int index)
		{
			this.KuendigungDurch = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetBetriebsbedingteKuendigung(string name, int index)
		{
			this.BetriebsbedingteKuendigung = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetKuendigungsschutzKlage(string name, int index)
		{
			this.KuendigungsschutzKlage = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetKuendigungsAnlass(string name, int index)
		{
			this.KuendigungsAnlass = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetLeistungsZahlungBeiBeendigung(string name, int index)
		{
			this.LeistungsZahlungBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetGrundFuerUngewissheit(string name, int index)
		{
			this.GrundFuerUngewissheit = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetAbfindung(string name, int index)
		{
			this.Abfindung = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetAbfindungHoeheBrutto(string name, int index)
		{
			this.AbfindungHoeheBrutto = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Only layout "03" registers this setter, for UNTERNEHMENSZUGEHOER at 65 to 66.
		/// </summary>
		private void SetZugehoerigkeit(string name, int index)
		{
			this.Zugehoerigkeit = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetArbeitsentgeltNachEndeBv(string name, int index)
		{
			this.ArbeitsentgeltNachEndeBv = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetArbeitsentgeltNachEndeBvBis(string name, int index)
		{
			this.ArbeitsentgeltNachEndeBvBis = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetUrlaubsabgeltungBeiBeendigung(string name, int index)
		{
			this.UrlaubsabgeltungBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetUrlaubstageNachEndeAv(string name, int index)
		{
			this.UrlaubstageNachEndeAv = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Bound to AVENUR, eight characters wide in both long layouts; in the default layout it is
		/// never invoked.
		/// </summary>
		private void SetUrlaubsDauerNachEndeAv(string name, int index)
		{
			this.UrlaubsDauerNachEndeAv = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetHoeheUrlaubsabgeltung(string name, int index)
		{
			this.HoeheUrlaubsabgeltung = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// AVVERZ is the last field in the default layout and the fourth from the end in the other
		/// two.
		/// </summary>
		private void SetVerzichtAufAnsprueche(string name, int index)
		{
			this.VerzichtAufAnsprueche = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Reads the three-character KF field, 99 to 101 in "03" and 97 to 99 in "02".
		/// </summary>
		private void SetKuendigungsFrist(string name, int index)
		{
			this.KuendigungsFrist = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetKuendigungsZeiteinheit(string name, int index)
		{
			this.KuendigungsZeiteinheit = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Last setter in both long layouts; its one-character field ends exactly at Laenge.
		/// </summary>
		private void SetKuendigungBezugszeitpunkt(string name, int index)
		{
			this.KuendigungBezugszeitpunkt = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Read-only values, one per field name, holding whatever GetFieldValueToString returns, so
		/// fields typed Numerisch stay text here. A property is null when the chosen layout lacks
		/// its field or the loop stopped before reaching it.
		/// </summary>
		public string ArbeitsVerhaeltnisEnde { get; private set; }
		public string BeschaeftigungsVerhaeltnisEnde { get; private set; }
		public string BefristeterArbeitsVertrag { get; private set; }
		public string ArbeitsVertragBefristetBis { get; private set; }
		public string UnwiderruflicheFreistellungMitWeiterzahlung { get; private set; }
		public string BeginnUnwiderruflicheFreistellungMitWeiterzahlung { get; private set; }
		public string EndeArbeitsverhaeltnis { get; private set; }
		public string KuendigungDurch { get; private set; }
		public string BetriebsbedingteKuendigung { get; private set; }
		public string KuendigungsschutzKlage { get; private set; }
		public string KuendigungsAnlass { get; private set; }
		public string LeistungsZahlungBeiBeendigung { get; private set; }
		public string GrundFuerUngewissheit { get; private set; }
		public string Abfindung { get; private set; }
		public string AbfindungHoeheBrutto { get; private set; }
		/// <summary>
		/// Filled only for layout "03".
		/// </summary>
		public string Zugehoerigkeit { get; private set; }
		public string ArbeitsentgeltNachEndeBv { get; private set; }
		public string ArbeitsentgeltNachEndeBvBis { get; private set; }
		public string UrlaubsabgeltungBeiBeendigung { get; private set; }
		public string UrlaubstageNachEndeAv { get; private set; }
		public string UrlaubsDauerNachEndeAv { get; private set; }
		public string HoeheUrlaubsabgeltung { get; private set; }
		public string VerzichtAufAnsprueche { get; private set; }
		/// <summary>
		/// These three stay null for the default layout.
		/// </summary>
		public string KuendigungsFrist { get; private set; }
		public string KuendigungsZeiteinheit { get; private set; }
		public string KuendigungBezugszeitpunkt { get; private set; }
	}
}
