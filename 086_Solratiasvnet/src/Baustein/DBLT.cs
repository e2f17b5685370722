using System;
using System.Text;

namespace Solratia.svnet.Baustein
{
	/// <summary>
	/// DBLT: Dynamische Beitragsgruppendaten bei Beginn, Lehre (GL: Sondertatbestände bei Beginn)
	/// </summary>
	public class DBLT : BausteinGemeinsam
	{
		/// <summary>
		///  Die Kurz-Basisklasse vom svNET-Datenbereich
		/// </summary>	
		public DBLT() 
		{
			// This constructor only sets the record type, and all data properties stay null until
			// they are set.
			this.SteinTyp = BauSteinTyp.DBLT;
		}

		/// <summary>
		/// Initialisiert ein neues Objekt der Klasse “DBLT”, BaseObjekt.
		/// </summary>
		/// <param name="zeile">Die Zeile mit einen CDB-Text</param>
		/// <param name="offset">Die Spalte ab der der CDB-Text gelesen wird.</param>
        /// <param name="dslwVersion">Gibt die Version des SLW an</param>
        public DBLT( string zeile, int offset, string dslwVersion) 
        {
			// SteinTyp is set before the empty-line check because the error message takes its name
			// from it.
			this.SteinTyp = BauSteinTyp.DBLT;

			if (string.IsNullOrEmpty(zeile))
			{
				// A null or empty line is rejected before any layout is built. Any other short
				// line is caught by the length check below.
				throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
			}

			// OffSet is the column in Zeile where the record starts. It is handed to the field
			// list built in SetFelder.
			this.OffSet = offset;
			// This record type occurs exactly once per line, so the maximum count and the actual
			// count are both 1.
			this.MaxAnzahl = 1;
			this.Anzahl = 1;
			this.Zeile = zeile;

			// SetFelder must run before the length checks because it is what sets Laenge for the
			// given version. It also reads Zeile and OffSet, so those must be assigned first.
			Feld.CFeld desFeldHelper = SetFelder(dslwVersion);

			// This compares the total length of the line with the record length for the version. A
			// line of 100 characters is rejected for the 212-column layout but accepted for the
			// 77-column one.
			if (this.Zeile.Length < Laenge)
			{
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
			}

			// The layout table and Laenge are kept in two separate switches, so this guards
			// against the two drifting apart. The last descriptor's end column must equal the
			// record length: 77 for "10"/"11", 197 for "07"–"09", and 212 otherwise.
			if (this.Laenge != desFeldHelper.Felder[desFeldHelper.Felder.Count - 1].StelleBis)
			{
				throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
			}

			// The setters read through CFeldHelper, so it has to be assigned before the loop below
			// calls any of them.
			this.CFeldHelper = desFeldHelper;

			// Fields are read in list order, and KE comes first. A wrong identifier is therefore
			// detected before any other column is parsed.
			foreach (Feld.CFeld.Feld field in desFeldHelper.Felder)
			{
				// aufruf der dem Delegaten zugewiesenen Delegaten.
				field.Setter(field.Name, 0);

				// Solte die Kennung falsch gewesen sein stoppen das einlesen
				if (!this.KennungKorrekt)
                {
					// Once KennungKorrekt is false, every remaining property keeps whatever value
					// it had, which is null in this constructor. The object is returned without an
					// exception, so callers must check KennungKorrekt themselves.
					return;
                }
			}
		}

        /// <summary>
        /// Setzt die Deskriptoren des Segmentes 
        /// </summary>
        /// <param name="dslwVersion">Version des SLW</param>
        /// <returns>CFeld Objekt mit den Setzen Delegate</returns>
        private Feld.CFeld SetFelder(string dslwVersion)
        {
			Feld.CFeld deskriptorenListe = new Feld.CFeld(this.Zeile, this.OffSet);

			// A null version skips both switches and builds the same 212-column layout as the
			// default branches, with the fields duplicated in the else block below. Any change to
			// that layout has to be made in both places.
			if (dslwVersion != null)
			{
				// SLW 10 und SLW 11 haben den selben Aufbau und die Länge
                switch (dslwVersion)
				{
					// The field widths of this short layout add up to 77:
					// 4+8+8+30+1+1+6+8+8+1+1+1. They must keep summing to the Laenge set further
					// down.
					case "10":
					case "11":
						{					
							// Arguments are start column, end column and width, inclusive and
							// 1-based. For example, BV-SEIT runs from 5 to 12, which is 8
							// characters. The last argument is the property's value at the moment
							// SetFelder runs. In the constructor that is still unset, while in
							// ToString it is the current value to be written.
							deskriptorenListe.Add(new Feld.CFeld.Feld( 1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, this.Kennung));
							deskriptorenListe.Add(new Feld.CFeld.Feld( 5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BV-SEIT", SetBeschaeftigtVon, this.BeschaeftigtVon));
							deskriptorenListe.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BV-BIS", SetBeschaeftigtBis, this.BeschaeftigtBis));
							deskriptorenListe.Add(new Feld.CFeld.Feld(21, 50, 30, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BV-ALS", SetBeschaeftigtung, this.Beschaeftigtung));
							deskriptorenListe.Add(new Feld.CFeld.Feld(51, 51, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AUSBVERH", SetAusbildungsVerhaeltnis, this.AusbildungsVerhaeltnis));
							// In this layout VORER is a conditional field, while the long layouts
							// mark it as mandatory.
							deskriptorenListe.Add(new Feld.CFeld.Feld(52, 52, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VORER", SetVorerkrankungen, this.Vorerkrankungen));
							deskriptorenListe.Add(new Feld.CFeld.Feld(53, 58, 6, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VWL", SetVwlWaehrendTeilhabe, this.VwlWaehrendTeilhabe));
							deskriptorenListe.Add(new Feld.CFeld.Feld(59, 66, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTO-SB", SetBruttoWaehrendTeilhabe, this.BruttoWaehrendTeilhabe));
							deskriptorenListe.Add(new Feld.CFeld.Feld(67, 74, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-SB", SetNettoWaehrendTeilhabe, this.NettoWaehrendTeilhabe));
							// The same setter and property serve "Verzicht auf Beitragsfreiheit"
							// in both layouts, but at column 75 here and column 193 in the long
							// layout. Which column is used depends only on the version string.
							deskriptorenListe.Add(new Feld.CFeld.Feld(75, 75, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MM-VERZICHTBEITRAGSFRE", SetVerzichtBeitragsfreiheit, this.VerzichtBeitragsfreiheit));
							deskriptorenListe.Add(new Feld.CFeld.Feld(76, 76, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AEUEBERGANGSB", SetArbeitsentgeltUebergangsbereich, this.ArbeitsentgeltUebergangsbereich));
							deskriptorenListe.Add(new Feld.CFeld.Feld(77, 77, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RECHTSKREIS", SetRechtskreis, this.Rechtskreis));
							break;
						}
					default:
						{						
							// The columns of the long layout are contiguous, so each field starts
							// one past the previous end. Inserting or widening a field shifts
							// every later start column and the final length.
							deskriptorenListe.Add(new Feld.CFeld.Feld(  1,   4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, this.Kennung));
							deskriptorenListe.Add(new Feld.CFeld.Feld(  5,  12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BV-SEIT", SetBeschaeftigtVon, this.BeschaeftigtVon));
							deskriptorenListe.Add(new Feld.CFeld.Feld( 13,  20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BV-BIS", SetBeschaeftigtBis, this.BeschaeftigtBis));
							deskriptorenListe.Add(new Feld.CFeld.Feld( 21,  50, 30, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BV-ALS", SetBeschaeftigtung, this.Beschaeftigtung));
							deskriptorenListe.Add(new Feld.CFeld.Feld( 51,  51, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AUSBVERH", SetAusbildungsVerhaeltnis, this.AusbildungsVerhaeltnis));
							deskriptorenListe.Add(new Feld.CFeld.Feld( 52,  52, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "VORER", SetVorerkrankungen, this.Vorerkrankungen));
							deskriptorenListe.Add(new Feld.CFeld.Feld( 53,  60, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VORBG1", SetVorerkrankungBeginn1, this.VorerkrankungBeginn1));
							deskriptorenListe.Add(new Feld.CFeld.Feld( 61,  68, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VOREN1", SetVorerkrankungEnde1, this.VorerkrankungEnde1));
							deskriptorenListe.Add(new Feld.CFeld.Feld( 69,  76, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VORBG2", SetVorerkrankungBeginn2, this.VorerkrankungBeginn2));
							deskriptorenListe.Add(new Feld.CFeld.Feld( 77,  84, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VOREN2", SetVorerkrankungEnde2, this.VorerkrankungEnde2));
							deskriptorenListe.Add(new Feld.CFeld.Feld( 85,  92, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AEMO", SetEntgeltMonatlich, this.EntgeltMonatlich));
							deskriptorenListe.Add(new Feld.CFeld.Feld( 93, 100, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AWST", SetEntgeltStuendlich, this.EntgeltStuendlich));
							deskriptorenListe.Add(new Feld.CFeld.Feld(101, 105, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "WOAZ", SetArbeitszeitWoechentlich, this.ArbeitszeitWoechentlich));
							deskriptorenListe.Add(new Feld.CFeld.Feld(106, 113, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "TVVO", SetTarifVertragVom, this.TarifVertragVom));
							deskriptorenListe.Add(new Feld.CFeld.Feld(114, 133, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "TGTV", SetTarifgemeinschaft, this.Tarifgemeinschaft));
							// MMTV is a numeric field of a single character, unlike the
							// alphanumeric one-character flags around it.
							deskriptorenListe.Add(new Feld.CFeld.Feld(134, 134, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMTV", SetTarifVertrag, this.TarifVertrag));
							deskriptorenListe.Add(new Feld.CFeld.Feld(135, 154, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VEGR", SetVerguetungsGruppe, this.VerguetungsGruppe));
							deskriptorenListe.Add(new Feld.CFeld.Feld(155, 162, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VWLMO", SetVwlTarif, this.VwlTarif));
							deskriptorenListe.Add(new Feld.CFeld.Feld(163, 170, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZTA", SetEinmahlZahlungTarif, this.EinmahlZahlungTarif));
							deskriptorenListe.Add(new Feld.CFeld.Feld(171, 176, 6, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VWLLT", SetWeitergezVwl, this.WeitergezVwl));
							deskriptorenListe.Add(new Feld.CFeld.Feld(177, 184, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRSB", SetWeitergezBrutto, this.WeitergezBrutto));
							deskriptorenListe.Add(new Feld.CFeld.Feld(185, 192, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NESB", SetWeitergezNetto, this.WeitergezNetto));
							deskriptorenListe.Add(new Feld.CFeld.Feld(193, 193, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMVB", SetVerzichtBeitragsfreiheit, this.VerzichtBeitragsfreiheit));
							deskriptorenListe.Add(new Feld.CFeld.Feld(194, 194, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AEGL", SetEntgeltGleitzone, this.EntgeltGleitzone));
							deskriptorenListe.Add(new Feld.CFeld.Feld(195, 195, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MMBGL", SetVerzichtBeitragsmind, this.VerzichtBeitragsmind));
							deskriptorenListe.Add(new Feld.CFeld.Feld(196, 196, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "REKR", SetRechtskreis, this.Rechtskreis));
							// For versions "07"–"09" this is the final descriptor, and its end
							// column of 197 is what the constructor compares with Laenge.
							deskriptorenListe.Add(new Feld.CFeld.Feld(197, 197, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AETB", SetEntgeltEntsprichtTarif, this.EntgeltEntsprichtTarif));
							break;
						}
				}				

                // The first switch only chooses between the short "10"/"11" layout and the long
                // 197-column layout. This second switch sets the length and decides whether IKUV
                // is appended. "07", "08" and "09" end at column 197. Any other string, including
                // unknown ones, gets the 212-column layout.
                switch (dslwVersion)
				{
					case "10":
					case "11":
						{
							// This must match the end column of RECHTSKREIS in the short layout
							// above.
							this.Laenge = 77;
							break;
						}
					// These three versions share the long layout but stop before IKUV, so their
					// records are 15 characters shorter than the default, 197 instead of 212.
					case "07":
					case "08":
					case "09":
						{
							this.Laenge = 197;
							break;
						}
					default:
						{
							// The length is set before IKUV is appended. The order does not matter
							// here, because the check against the last descriptor happens only in
							// the constructor.
							this.Laenge = 212;
							// IKUV is added after the first switch so it becomes the last
							// descriptor. That keeps the end-column check in the constructor equal
							// to Laenge (198 + 15 - 1 = 212).
							deskriptorenListe.Add(new Feld.CFeld.Feld(198, 212, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", SetIkTraeger, this.IkTraeger));
							break;
						}
				}
			}
            else
			{
				deskriptorenListe.Add(new Feld.CFeld.Feld(  1,   4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, this.Kennung));
				deskriptorenListe.Add(new Feld.CFeld.Feld(  5,  12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BV-SEIT", SetBeschaeftigtVon, this.BeschaeftigtVon));
				deskriptorenListe.Add(new Feld.CFeld.Feld( 13,  20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BV-BIS", SetBeschaeftigtBis, this.BeschaeftigtBis));
				deskriptorenListe.Add(new Feld.CFeld.Feld( 21,  50, 30, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BV-ALS", SetBeschaeftigtung, this.Beschaeftigtung));
				deskriptorenListe.Add(new Feld.CFeld.Feld( 51,  51, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AUSBVERH", SetAusbildungsVerhaeltnis, this.AusbildungsVerhaeltnis));
				deskriptorenListe.Add(new Feld.CFeld.Feld( 52,  52, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "VORER", SetVorerkrankungen, this.Vorerkrankungen));
				deskriptorenListe.Add(new Feld.CFeld.Feld( 53,  60, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VORBG1", SetVorerkrankungBeginn1, this.VorerkrankungBeginn1));
				deskriptorenListe.Add(new Feld.CFeld.Feld( 61,  68, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VOREN1", SetVorerkrankungEnde1, this.VorerkrankungEnde1));
				deskriptorenListe.Add(new Feld.CFeld.Feld( 69,  76, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VORBG2", SetVorerkrankungBeginn2, this.VorerkrankungBeginn2));
				deskriptorenListe.Add(new Feld.CFeld.Feld( 77,  84, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VOREN2", SetVorerkrankungEnde2, this.VorerkrankungEnde2));
				deskriptorenListe.Add(new Feld.CFeld.Feld( 85,  92, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AEMO", SetEntgeltMonatlich, this.EntgeltMonatlich));
				deskriptorenListe.Add(new Feld.CFeld.Feld( 93, 100, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AWST", SetEntgeltStuendlich, this.EntgeltStuendlich));
				deskriptorenListe.Add(new Feld.CFeld.Feld(101, 105, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "WOAZ", SetArbeitszeitWoechentlich, this.ArbeitszeitWoechentlich));
				deskriptorenListe.Add(new Feld.CFeld.Feld(106, 113, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "TVVO", SetTarifVertragVom, this.TarifVertragVom));
				deskriptorenListe.Add(new Feld.CFeld.Feld(114, 133, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "TGTV", SetTarifgemeinschaft, this.Tarifgemeinschaft));
				deskriptorenListe.Add(new Feld.CFeld.Feld(134, 134, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMTV", SetTarifVertrag, this.TarifVertrag));
				deskriptorenListe.Add(new Feld.CFeld.Feld(135, 154, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VEGR", SetVerguetungsGruppe, this.VerguetungsGruppe));
				deskriptorenListe.Add(new Feld.CFeld.Feld(155, 162, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VWLMO", SetVwlTarif, this.VwlTarif));
				deskriptorenListe.Add(new Feld.CFeld.Feld(163, 170, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZTA", SetEinmahlZahlungTarif, this.EinmahlZahlungTarif));
				deskriptorenListe.Add(new Feld.CFeld.Feld(171, 176, 6, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VWLLT", SetWeitergezVwl, this.WeitergezVwl));
				deskriptorenListe.Add(new Feld.CFeld.Feld(177, 184, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRSB", SetWeitergezBrutto, this.WeitergezBrutto));
				deskriptorenListe.Add(new Feld.CFeld.Feld(185, 192, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NESB", SetWeitergezNetto, this.WeitergezNetto));
				deskriptorenListe.Add(new Feld.CFeld.Feld(193, 193, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "MMVB", SetVerzichtBeitragsfreiheit, this.VerzichtBeitragsfreiheit));
				deskriptorenListe.Add(new Feld.CFeld.Feld(194, 194, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AEGL", SetEntgeltGleitzone, this.EntgeltGleitzone));
				deskriptorenListe.Add(new Feld.CFeld.Feld(195, 195, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MMBGL", SetVerzichtBeitragsmind, this.VerzichtBeitragsmind));
				deskriptorenListe.Add(new Feld.CFeld.Feld(196, 196, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "REKR", SetRechtskreis, this.Rechtskreis));
				deskriptorenListe.Add(new Feld.CFeld.Feld(197, 197, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AETB", SetEntgeltEntsprichtTarif, this.EntgeltEntsprichtTarif));

				// setzen der Länge auf die Standard Länge
				this.Laenge = 212;
				// As in the default branch, IKUV has to stay the last descriptor so that its end
				// column equals the 212 set just above.
				deskriptorenListe.Add(new Feld.CFeld.Feld(198, 212, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", SetIkTraeger, this.IkTraeger));
			}

			// The returned list is built against the current Zeile and OffSet. When called from
			// ToString it still refers to the line that was originally read, if any.
			return deskriptorenListe;
        }

        /// <summary>
        /// Setzt den Datenteil “Beschäftigt von” im Objekt Dblt
        /// </summary>
        /// <param name="name">Der Name des Datenfeld</param>
        /// <param name="index">index des Feld in der DatenListe</param>
        private void SetBeschaeftigtVon(string name, int index)
        {
			// Every setter has the (name, index) shape the field descriptors expect. The
			// constructor always passes index 0, since this record has exactly one occurrence.
			this.BeschaeftigtVon = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Beschäftigt bis” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetBeschaeftigtBis(string name, int index)
        {
			this.BeschaeftigtBis = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Beschaeftigung als/in” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetBeschaeftigtung(string name, int index)
        {
			this.Beschaeftigtung = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Ausbildungsverhältnis” im Objekt Dblt (GL: Ausbildungsstatus im Aktuellen Ausbildungsverhältnis)
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetAusbildungsVerhaeltnis(string name, int index)
        {
			this.AusbildungsVerhaeltnis = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Vorerkrankungen” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetVorerkrankungen(string name, int index)
        {
			this.Vorerkrankungen = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Vorübergehend Beschäftigt vom 1.” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetVorerkrankungBeginn1(string name, int index)
        {
			// In the 77-column layouts there is no descriptor for this field, so it is never
			// filled when reading those versions.
			this.VorerkrankungBeginn1 = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Vorübergehend Beschäftigt bis 1.” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetVorerkrankungEnde1(string name, int index)
        {
			this.VorerkrankungEnde1 = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Vorübergehend Beschäftigt vom 2.” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetVorerkrankungBeginn2(string name, int index)
        {
			this.VorerkrankungBeginn2 = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil  “Vorübergehend Beschäftigt bis 2.” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetVorerkrankungEnde2(string name, int index)
        {
			this.VorerkrankungEnde2 = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “AEntgelt monatlich” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetEntgeltMonatlich(string name, int index)
        {
			this.EntgeltMonatlich = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Arbeitsentgelt Stundenlohn/-gehalt” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetEntgeltStuendlich(string name, int index)
        {
			this.EntgeltStuendlich = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Wöchentliche Arbeitszeit” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetArbeitszeitWoechentlich(string name, int index)
        {
			this.ArbeitszeitWoechentlich = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Tarifertrag vom” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetTarifVertragVom(string name, int index)
        {
			this.TarifVertragVom = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Tarifgemeinschaft Vertrag” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetTarifgemeinschaft(string name, int index)
        {
			this.Tarifgemeinschaft = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Tarifvertrag” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetTarifVertrag(string name, int index)
        {
			this.TarifVertrag = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Vergütungsgruppe” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetVerguetungsGruppe(string name, int index)
        {
			this.VerguetungsGruppe = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “VWL-Monatsbetrag laut Tarifvertrag” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetVwlTarif(string name, int index)
        {
			this.VwlTarif = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Einmalzahlungs-Monatsbetrag laut Tarifvertrag” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetEinmahlZahlungTarif(string name, int index)
        {
			this.EinmahlZahlungTarif = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “weitergezahltes Arbeitsentgelt im Krankheitsfall (VWL)” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetWeitergezVwl(string name, int index)
        {
			this.WeitergezVwl = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “weitergezahltes Arbeitsentgelt laut SB (Brutto)” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetWeitergezBrutto(string name, int index)
        {
			this.WeitergezBrutto = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “weitergezahltes Arbeitsentgelt laut SB (Netto)” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetWeitergezNetto(string name, int index)
        {
			this.WeitergezNetto = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Verzicht auf Beitragsfreiheit” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetVerzichtBeitragsfreiheit(string name, int index)
        {
			this.VerzichtBeitragsfreiheit = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Arbeitsentgelt im Übergangsbereich” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetArbeitsentgeltUebergangsbereich(string name, int index)
		{
			// Only the "10"/"11" layout references this setter. The long layouts use the Gleitzone
			// field at column 194 instead.
			this.ArbeitsentgeltUebergangsbereich = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Arbeitsentgelt in der Gleitzone” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetEntgeltGleitzone(string name, int index)
        {
			// Only the long layouts reference this setter. Lines read as "10" or "11" leave this
			// property unset.
			this.EntgeltGleitzone = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Verzicht auf Mindestbeitrag” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetVerzichtBeitragsmind(string name, int index)
        {
			this.VerzichtBeitragsmind = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Rechtskreis” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetRechtskreis(string name, int index)
        {
			this.Rechtskreis = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Arbeitsentgelt entspricht dem Tarifvertrag” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetEntgeltEntsprichtTarif(string name, int index)
        {
			this.EntgeltEntsprichtTarif = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “IK des Trägers IK_UV” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetIkTraeger(string name, int index)
        {
			// IKUV exists only in the 212-column layout, so this property stays unset for versions
			// "07" to "11".
			this.IkTraeger = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “Vermögenswirks. Leistungen im Krankheitsfall, während Teilhabe” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetVwlWaehrendTeilhabe(string name, int index)
        {
			// This and the two following setters belong only to the "10"/"11" layout, at columns
			// 53 to 74. The long layouts put the illness dates there instead.
			this.VwlWaehrendTeilhabe = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “weitergezahltes Arbeitsentgelt SB im Krankheitsfall, während Teilhabe (Brutto)” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetBruttoWaehrendTeilhabe(string name, int index)
        {
			this.BruttoWaehrendTeilhabe = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt den Datenteil “weitergezahltes Arbeitsentgelt SB im Krankheitsfall, während Teilhabe (Netto)” im Objekt Dblt
		/// </summary>
		/// <param name="name">Der Name des Datenfeld</param>
		/// <param name="index">index des Feld in der DatenListe</param>
		private void SetNettoWaehrendTeilhabe(string name, int index)
        {
			this.NettoWaehrendTeilhabe = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		// Eigenschaften der spezifischen Teile des DBLT Objektes

		/// <summary>
		/// Beschäftigt von
		/// </summary>
		public string BeschaeftigtVon { get; set; }

		/// <summary>
		/// Beschäftigt bis
		/// </summary>
		public string BeschaeftigtBis { get; set; }

		/// <summary>
		/// Beschäftigung als / in
		/// </summary>
		public string Beschaeftigtung { get; set; }

		/// <summary>
		/// Ausbildungsverhältnis; (GL: Ausbildungsstatus im Aktuellen Ausbildungsverhältnis)
		/// </summary>
		public string AusbildungsVerhaeltnis { get; set; }

		/// <summary>
		/// Vorerkrankungen
		/// </summary>
		public string Vorerkrankungen { get; set; }

		/// <summary>
		/// Vorübergehend Beschäftigt vom 1.
		/// </summary>
		public string VorerkrankungBeginn1 { get; set; }

		/// <summary>
		/// Vorübergehend Beschäftigt bis 1.
		/// </summary>
		public string VorerkrankungEnde1 { get; set; }

		/// <summary>
		/// Vorübergehend Beschäftigt vom 2.
		/// </summary>
		public string VorerkrankungBeginn2 { get; set; }

		/// <summary>
		/// Vorübergehend Beschäftigt bis 2.
		/// </summary>
		public string VorerkrankungEnde2 { get; set; }

		/// <summary>
		/// Entgelt monatlich
		/// </summary>
		public string EntgeltMonatlich { get; set; }

		/// <summary>
		/// Arbeitsentgelt Stundenlohn/-gehalt
		/// </summary>
		public string EntgeltStuendlich { get; set; }

		/// <summary>
		/// Wöchentliche Arbeitszeit
		/// </summary>
		public string ArbeitszeitWoechentlich { get; set; }

		/// <summary>
		/// Tarifvertrag vom
		/// </summary>
		public string TarifVertragVom { get; set; }

		/// <summary>
		/// Tarifgemeinschaft im Tarifvertrag
		/// </summary>
		public string Tarifgemeinschaft { get; set; }

		/// <summary>
		/// Tarifvertrag
		/// </summary>
		public string TarifVertrag { get; set; }

		/// <summary>
		/// Vergütungsgruppe
		/// </summary>
		public string VerguetungsGruppe { get; set; }

		/// <summary>
		/// VWL-Monatsbetrag laut Tarifvertrag
		/// </summary>
		public string VwlTarif { get; set; }

		/// <summary>
		/// Einmalzahlungs-Monatsbetrag laut Tarifvertrag
		/// </summary>
		public string EinmahlZahlungTarif { get; set; }

		/// <summary>
		/// weitergezahltes Arbeitsentgelt im Krankheitsfall (VWL)
		/// </summary>
		public string WeitergezVwl { get; set; }

		/// <summary>
		/// weitergezahltes Arbeitsentgelt laut SB (Brutto)
		/// </summary>
		public string WeitergezBrutto { get; set; }

		/// <summary>
		/// weitergezahltes Arbeitsentgelt laut SB (Netto)
		/// </summary>
		public string WeitergezNetto { get; set; }

		/// <summary>
		/// Verzicht auf Beitragsfreiheit (Midijob)
		/// </summary>
		public string VerzichtBeitragsfreiheit { get; set; }

		/// <summary>
		/// Arbeitsentgelt in der Gleitzone
		/// </summary>
		public string EntgeltGleitzone { get; set; }

		/// <summary>
		/// Verzicht auf Mindestbeitrag (Arge)
		/// </summary>
		public string VerzichtBeitragsmind { get; set; }

		/// <summary>
		/// Rechtskreis
		/// </summary>
		public string Rechtskreis { get; set; }

		/// <summary>
		/// Arbeitsentgelt entspricht dem Tarifvertrag
		/// </summary>
		public string EntgeltEntsprichtTarif { get; set; }

		/// <summary>
		/// IK des Trägers IK_UV
		/// </summary>
		public string IkTraeger { get; set; }

		/// <summary>
		/// Vermögenswirks. Leistungen im Krankheitsfall, während Teilhabe
		/// </summary>
		public string VwlWaehrendTeilhabe { get; set; }

		/// <summary>
		/// weitergezahltes Arbeitsentgelt SB im Krankheitsfall, während Teilhabe (Brutto)
		/// </summary>
		public string BruttoWaehrendTeilhabe { get; set; }

		/// <summary>
		/// weitergezahltes Arbeitsentgelt SB im Krankheitsfall, während Teilhabe (Netto)
		/// </summary>
		public string NettoWaehrendTeilhabe { get; set; }

		/// <summary>
		/// Übergangsbereich
		/// </summary>
		public string ArbeitsentgeltUebergangsbereich { get; set; }

		/// <summary>
		/// setzt alle Werte die gespeichert werden ist für den Datenaustausch wichtig
		/// </summary>
		/// <param name="versionsNr">Versionsnummer des SLW für welches der Datensatz erstellt werden soll</param>
		/// <returns>Der String für die DBLT</returns>
		public new string ToString(string versionsNr)
        {
			// setzten der Kennung
			this.Kennung = GetSteinTyp(SteinTyp);

			// get the Defintion
			Feld.CFeld deskriptorenListe = this.SetFelder(versionsNr);

			// Aufbau des Strings
			StringBuilder anmPufferZeile = new StringBuilder(string.Empty);

			// generic
			foreach (Feld.CFeld.Feld deskripor in deskriptorenListe.Felder)
			{
				// The output string is the field values appended in list order, and the start
				// columns are not consulted. The record is only correct while the descriptors are
				// listed in ascending, gap-free column order.
				anmPufferZeile.Append(deskriptorenListe.GetFieldValue(deskripor.Name, deskripor.FieldValue));
			}

			// The length of the result follows the layout chosen for versionsNr, so it can differ
			// from the version used when the object was read.
			return anmPufferZeile.ToString();
		}
	}
}
