using System;
using Solratia.svnet.Feld;
using System.Text;

namespace Solratia.svnet.Baustein
{
	/// <summary>
	/// Baustein DBBM für Anmelden, Ändern und Abmelden
	/// </summary>
	public class DBBM : BausteinGemeinsam
	{
		#region Properties

		/// <summary>
		/// StorKennzeichen
		/// </summary>
		public string Stornierung { get; set; }

		/// <summary>
		/// Versicherungsnummer
		/// </summary>
		public string Versicherungsnummer { get; set; }

		/// <summary>
		/// Personengruppe
		/// </summary>
		public string Personengruppe { get; set; }

		/// <summary>
		/// Abgabegrund
		/// </summary>
		public string Abgabegrund { get; set; }

		/// <summary>
		/// Staatsangehoerigkeit
		/// </summary>
		public string Staatsangehoerigkeit { get; set; }

		/// <summary>
		/// MidiJobKennung
		/// </summary>
		public string MidiJob { get; set; }

		/// <summary>
		/// Zeitraum-Beginn
		/// </summary>
		public string ZeitraumBeginn { get; set; }

		/// <summary>
		/// Zeitraum-Ende
		/// </summary>
		public string ZeitraumEnde { get; set; }

		/// <summary>
		/// Entgelt
		/// </summary>
		public string Entgelt { get; set; }

		/// <summary>
		/// Beitragsgruppe
		/// </summary>
		public string Beitragsgruppe { get; set; }

		/// <summary>
		/// Taetigkeitsschluessel
		/// </summary>
		public string Taetigkeit { get; set; }

		/// <summary>
		/// Rechtskreiskennzeichen
		/// </summary>
		public string RechtsKr { get; set; }

		/// <summary>
		/// Mehrfachbeschaeftigtenkennzeichen
		/// </summary>
		public string MehrfachBesch { get; set; }

		/// <summary>
		/// KV-Beginn
		/// </summary>
		public string KvBeginn { get; set; }

		/// <summary>
		/// KV-Ende
		/// </summary>
		public string KvEnde { get; set; }

		/// <summary>
		/// Einmalzahlung
		/// </summary>
		public string EinmalEntg { get; set; }

		/// <summary>
		/// EntgeltKv
		/// </summary>
		public string EntgeltKvPv { get; set; }

		/// <summary>
		/// EntgeltRv
		/// </summary>
		public string EntgeltRv { get; set; }

		/// <summary>
		/// EntgeltAv
		/// </summary>
		public string EntgeltAv { get; set; }

		/// <summary>
		/// Entgelt für Rentenberechnung
		/// </summary>
		public string EntgeltRentenBerechnung { get; set; }

		/// <summary>
		/// Reserve
		/// </summary>
		public string Reserve1 { get; set; }

		/// <summary>
		/// Reserve2
		/// </summary>
		public string Reserve2 { get; set; }
		#endregion

		#region Ctor

		/// <summary>
		/// DBBM
		/// </summary>
		public DBBM()
		{
			// A block made with this constructor has no buffer, offset or length set; it is meant
			// to be filled through its properties and then written with ToString.
			SteinTyp = BauSteinTyp.DBBM;
		}

		/// <summary>
		/// DBBM
		/// </summary>
		/// <param name="zeile"></param>
		/// <param name="offset"></param>
		/// <param name="dsmeVersion"></param>
		public DBBM(string zeile, int offset, string dsmeVersion)
		{
			SteinTyp = BauSteinTyp.DBBM;

			if (string.IsNullOrEmpty(zeile))
			{
				// A null or empty buffer is rejected before any offset or length check.
				throw new ArgumentException("Der Puffer für den \"" + this.GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
			}

			OffSet = offset;
			// This block occurs exactly once per record.
			MaxAnzahl = 1;
			Anzahl = 1;
			this.Zeile = zeile;

			Laenge = 611;

			// SetFelder reads Zeile and OffSet, so both must be assigned before this call.
			var fh = this.SetFelder(dsmeVersion);

			// Only the minimum length is checked, so a longer buffer is accepted and characters
			// after position 611 are not read by this block.
			if (Zeile.Length < Laenge)
			{
				throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", this.GetSteinTyp(SteinTyp), Laenge));
			}

			// The last field's end position must equal Laenge (611); this catches a layout in
			// SetFelder whose final field was changed without matching the block length.
			if (Laenge != fh.Felder[fh.Felder.Count - 1].StelleBis)
			{
				throw new ArgumentException("Die Länge des \"" + this.GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
			}

			this.CFeldHelper = fh;

			// Werte der Felder in den Properties speichern
			foreach (CFeld.Feld feld in fh.Felder)
			{
				feld.Setter(feld.Name, 0);
				if (!KennungKorrekt)
					return;
			}
		}

		/// <summary>
		/// Builds the field layout for the given version over the current Zeile and OffSet.
		/// Positions are 1-based and inclusive, so the length equals end minus start plus one, for
		/// example 6 to 17 gives 12. The current property values are taken as field values when the
		/// layout is built, which is what ToString writes.
		/// </summary>
		private CFeld SetFelder(string dsmeVersion)
		{
			// The layout reads from Zeile starting at OffSet, so positions are relative to where
			// this block begins in the record.
			CFeld fh = new CFeld(Zeile, OffSet);

			// The identifier is a required field and is checked through SetKennung, which sets
			// KennungKorrekt for the constructor.
			fh.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
			fh.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung, Stornierung));
			fh.Add(new CFeld.Feld(6, 17, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVSNR", SetVersicherungsnummer, Versicherungsnummer));
			fh.Add(new CFeld.Feld(18, 20, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "APERSGR", SetPersonengruppe, Personengruppe));
			fh.Add(new CFeld.Feld(21, 22, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AGD", SetAbgabegrund, Abgabegrund));
			fh.Add(new CFeld.Feld(23, 25, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ASASC", SetStaatsangehoerigkeit, Staatsangehoerigkeit));
			fh.Add(new CFeld.Feld(26, 26, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AKENNZMIDI", SetMidiJob, MidiJob));
			fh.Add(new CFeld.Feld(27, 34, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZRBG", SetZeitraumBeginn, ZeitraumBeginn));
			fh.Add(new CFeld.Feld(35, 42, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZREN", SetZeitraumEnde, ZeitraumEnde));
			fh.Add(new CFeld.Feld(43, 48, 6, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AEG", SetEntgelt, Entgelt));
			fh.Add(new CFeld.Feld(49, 52, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ABYGR", SetBeitragsgruppe, Beitragsgruppe));
			fh.Add(new CFeld.Feld(53, 61, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ATTSC", SetTaetigkeit, Taetigkeit));
			fh.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AKENNZRK", SetRechtsKr, RechtsKr));

			//Wird ab DSMe07 nicht verwendet (nur als Reserve weitergefuehrt)
			if ((dsmeVersion != null && dsmeVersion == "08") || dsmeVersion == "07")
			{
				fh.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2));
			}
			else
			{
				fh.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AKENNZMF", SetMehrfachBesch, MehrfachBesch));
			}
			fh.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZRBG-KV", SetKvBeginn, KvBeginn));
			fh.Add(new CFeld.Feld(72, 79, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZREN-KV", SetKvEnde, KvEnde));
			fh.Add(new CFeld.Feld(80, 87, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AEZEG", SetEinmalEntg, EinmalEntg));
			fh.Add(new CFeld.Feld(88, 95, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ALFDKV", SetEntgeltKvPv, EntgeltKvPv));
			fh.Add(new CFeld.Feld(96, 103, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ALFDRV", SetEntgeltRv, EntgeltRv));
			fh.Add(new CFeld.Feld(104, 111, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ALFDAV", SetEntgeltAv, EntgeltAv));

			// ab DSMe 05
			if ((dsmeVersion != null && dsmeVersion == "08") || dsmeVersion == "07" || dsmeVersion == "06" || dsmeVersion == "05")
			{
				fh.Add(new CFeld.Feld(112, 117, 6, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AEGRB", SetEntgeltRentenBerechnung, EntgeltRentenBerechnung));
				fh.Add(new CFeld.Feld(118, 611, 494, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve1, Reserve1));
			}
			else
			{
				fh.Add(new CFeld.Feld(112, 611, 500, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1));
			}

			return fh;
		}
		#endregion

		#region Set - Methods

		/// <summary>
		/// SetStornierung
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetStornierung(string name, int index)
		{
			// Every setter reads its field from CFeldHelper, so CFeldHelper must be assigned
			// before the setters run; the constructor assigns it before its loop.
			Stornierung = CFeldHelper.GetFieldValueToString(name, index);
		}
		
		/// <summary>
		/// SetVersicherungsnummer
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetVersicherungsnummer(string name, int index)
		{
			Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetPersonengruppe
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetPersonengruppe(string name, int index)
		{
			Personengruppe = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetAbgabegrund
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetAbgabegrund(string name, int index)
		{
			Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetStaatsangehoerigkeit
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetStaatsangehoerigkeit(string name, int index)
		{
			Staatsangehoerigkeit = CFeldHelper.GetFieldValueToString(name, index);
		}
		
		/// <summary>
		/// SetMidiJob
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetMidiJob(string name, int index)
		{
			MidiJob = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetZeitraumBeginn
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetZeitraumBeginn(string name, int index)
		{
			ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetZeitraumEnde
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetZeitraumEnde(string name, int index)
		{
			ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetEntgelt
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetEntgelt(string name, int index)
		{
			Entgelt = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetBeitragsgruppe
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetBeitragsgruppe(string name, int index)
		{
			Beitragsgruppe = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetTaetigkeit
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetTaetigkeit(string name, int index)
		{
			Taetigkeit = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetRechtsKr 
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetRechtsKr(string name, int index)
		{
			RechtsKr = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetMehrfachBesch
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetMehrfachBesch(string name, int index)
		{
			MehrfachBesch = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetKvBeginn
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetKvBeginn(string name, int index)
		{
			KvBeginn = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetKvEnde
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetKvEnde(string name, int index)
		{
			KvEnde = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetEinmalEntg
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetEinmalEntg(string name, int index)
		{
			EinmalEntg = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetEntgeltKvPv
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetEntgeltKvPv(string name, int index)
		{
			EntgeltKvPv = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetEntgeltRv
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetEntgeltRv(string name, int index)
		{
			EntgeltRv = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetEntgeltAv
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetEntgeltAv(string name, int index)
		{
			EntgeltAv = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetEntgeltRentenBerechnung
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetEntgeltRentenBerechnung(string name, int index)
		{
			EntgeltRentenBerechnung = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetReserve1
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetReserve1(string name, int index)
		{
			Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// SetReserve2
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetReserve2(string name, int index)
		{
			Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Baustein als Zeichenkette für die angegebene Version
		/// </summary>
		/// <param name="versionsNr"></param>
		public string ToString(string versionsNr)
		{
			// Kennung is set from the block type before the layout is built, because the layout
			// captures property values at that point.
			Kennung = this.GetSteinTyp(SteinTyp);

			var fh = SetFelder(versionsNr);

			var b = new StringBuilder(string.Empty);

			foreach (CFeld.Feld feld in fh.Felder)
			{
				// Each field is appended in layout order, so the output is as wide as the sum of
				// the field lengths.
				b.Append(fh.GetFieldValue(feld.Name, feld.FieldValue));
			}

			return b.ToString();
		}
        #endregion Set - Methods
    }
}
