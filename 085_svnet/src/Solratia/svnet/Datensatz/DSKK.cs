/*
 * Parses one fixed-width DSKK record string into typed properties and optional attached blocks.
 * The constructor builds a field table in a CFeld helper and reads the version field early, so
 * that each of versions 01, 02 and 03 adds its own fields from position 76 on; version 03 also
 * adds fields from 191 to 286. It then runs every field's setter in position order. The block flag
 * setters create each flagged block at an offset after the fixed part and the blocks before it, so
 * the order in which they run matters. Whatever follows the fixed part and the present blocks
 * becomes the input for the DBFE block, which the constructor creates last.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
	/// <summary>
	/// GKV:DSKK:Krankenkasse -> Arbeitgeber (AG, E-Nachweise)
	/// </summary>
	public class DSKK : DatensatzGemeinsam
	{
		//Bausteine
		public Baustein.DBFE DBFE = null;
		/// <summary>
		/// Each block reference stays null unless the record's version defines its flag field, the
		/// flag is set, and the setter builds the block. DBFE alone is assigned on every
		/// construction that completes.
		/// </summary>
		public Baustein.DBMM DBMM = null;
		public Baustein.DBMB DBMB = null;
		public Baustein.DBAM DBAM = null;
		public Baustein.DBMS DBMS = null;
		public Baustein.DBGZ DBGZ = null;
		public Baustein.DBBG DBBG = null;
		public Baustein.DBNA DBNA = null;
		public Baustein.DBGB DBGB = null;
		public Baustein.DBAN DBAN = null;


		/// <summary>
		/// Konstruktor für den DSKK
		/// </summary>
		/// <param name="zeile">gesamter Puffer des DSKK</param>
		public DSKK(string zeile)
		{
			this.SatzTyp = CDatensatz.DatenSatzTyp.DSKK;
			// Highest version accepted; the switches below know only 01, 02 and 03.
			this.MaxVersionNr = "03";

			// A null or empty buffer is rejected before any field is defined.
			if (string.IsNullOrEmpty(zeile))
				throw new ArgumentException("Der Puffer für den \"" + this.GetSatzTyp(this.SatzTyp) + "\" darf nicht leer sein!");

			//Die Satzlänge mit 190 ist nur eine Mindestlänge,
			//die CFeldHelper-Einstellungen sind für alle möglichen DSKK gemeinsam
			this.MinSatzLaenge = 190;

			// Zeile merken
			this.Zeile = zeile;

			// Each field entry takes start and end positions, then length, data type, requirement
			// kind, name, setter and the block type a flag field belongs to. Positions read as
			// 1-based and inclusive: ABSN spans 10 to 24, and 24 - 10 + 1 = 15 matches its length.
			CFeld FeldHelper = new CFeld(this.Zeile, 0);
			FeldHelper.Add(new CFeld.Feld(01, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			FeldHelper.Add(new CFeld.Feld(05, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", new CFeld.Feld.SetValue(SetVerfahrensmerkmal), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			FeldHelper.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABSN", new CFeld.Feld.SetValue(SetBbnrAbsender), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			FeldHelper.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "EPNR", new CFeld.Feld.SetValue(SetBbnrEmpfaenger), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			FeldHelper.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", new CFeld.Feld.SetValue(SetVersionsNr), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			this.CFeldHelper = FeldHelper;
			// Runs the setter of the field just added, VERNR at positions 40 to 41, before any
			// further field exists. Every switch below branches on VersionsNr, so the version must
			// be read first.
			this.CFeldHelper.Felder[(this.CFeldHelper.Felder.Count - 1)].Setter("VERNR", 0);
			FeldHelper.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", new CFeld.Feld.SetValue(SetDatumErstellung), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			FeldHelper.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", new CFeld.Feld.SetValue(SetFehlerKennzeichen), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			FeldHelper.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", new CFeld.Feld.SetValue(SetFehlerAnzahl), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			FeldHelper.Add(new CFeld.Feld(64, 75, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", new CFeld.Feld.SetValue(SetVersicherungsnummer), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

			// Versions differ from position 76 on. Any version other than 01, 02 or 03 aborts
			// construction here.
			switch (this.VersionsNr)
			{
				case "03":
					// Must be set before the setters run, because the block setters use
					// MinSatzLaenge as the offset of the first block. For 03, blocks therefore
					// begin after the 286 fixed characters instead of 190.
					this.MinSatzLaenge = 286;
					FeldHelper.Add(new CFeld.Feld(76, 92, 17, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", new CFeld.Feld.SetValue(SetReserve1), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
					break;
				case "02":
					FeldHelper.Add(new CFeld.Feld(76, 77, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", new CFeld.Feld.SetValue(SetReserve1), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
					FeldHelper.Add(new CFeld.Feld(78, 92, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", new CFeld.Feld.SetValue(SetReserve2), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
					break;
				case "01":
					// Meldegrund exists only in version 01. In 02 and 03 these positions are
					// reserve, and Meldegrund stays null.
					FeldHelper.Add(new CFeld.Feld(76, 77, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MG", new CFeld.Feld.SetValue(SetMeldegrund), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
					FeldHelper.Add(new CFeld.Feld(78, 92, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", new CFeld.Feld.SetValue(SetReserve2), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
					break;
				default:
					throw new ArgumentException("Die Version \"" + this.VersionsNr + "\" für den DSKK ist nicht zulässig!");
			}

			FeldHelper.Add(new CFeld.Feld(93, 112, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-KK", new CFeld.Feld.SetValue(SetAktenzeichenKrankenkasse), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			FeldHelper.Add(new CFeld.Feld(113, 127, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAG", new CFeld.Feld.SetValue(SetBbnrArbeitgeber), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			FeldHelper.Add(new CFeld.Feld(128, 147, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-AG", new CFeld.Feld.SetValue(SetAktenzeichenVerursacher), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			FeldHelper.Add(new CFeld.Feld(148, 162, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", new CFeld.Feld.SetValue(SetBbnrAbrechnungsStelle), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			FeldHelper.Add(new CFeld.Feld(163, 165, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", new CFeld.Feld.SetValue(SetReserve3), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			FeldHelper.Add(new CFeld.Feld(166, 167, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GD", new CFeld.Feld.SetValue(SetAbgabegrund), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			FeldHelper.Add(new CFeld.Feld(168, 170, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", new CFeld.Feld.SetValue(SetReserve4), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
			// MMMM at 171 is the DBMM flag in every version. The switches below place the other
			// flags version by version at positions 172 to 177.
			FeldHelper.Add(new CFeld.Feld(171, 171, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMMM", new CFeld.Feld.SetValue(SetHasDBMM), Baustein.BausteinGemeinsam.BauSteinTyp.DBMM));

			// For version 03, positions 172 and 173 hold the DBMB and DBAM flags, so the next
			// switch needs no 03 case. Version 02 has reserves here, and 01 has the DBMS flag.
			switch (this.VersionsNr)
			{
				case "03":
					FeldHelper.Add(new CFeld.Feld(172, 172, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMMB", new CFeld.Feld.SetValue(SetHasDBMB), Baustein.BausteinGemeinsam.BauSteinTyp.DBMB));
					FeldHelper.Add(new CFeld.Feld(173, 173, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAM", new CFeld.Feld.SetValue(SetHasDBAM), Baustein.BausteinGemeinsam.BauSteinTyp.DBAM));
					break;
				case "02":
					FeldHelper.Add(new CFeld.Feld(172, 172, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE5", new CFeld.Feld.SetValue(SetReserve5), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
					break;
				case "01":
					FeldHelper.Add(new CFeld.Feld(172, 172, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMMS", new CFeld.Feld.SetValue(SetHasDBMS), Baustein.BausteinGemeinsam.BauSteinTyp.DBMS));
					break;
			}

			switch (this.VersionsNr)
			{
				case "02":
					FeldHelper.Add(new CFeld.Feld(173, 173, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", new CFeld.Feld.SetValue(SetReserve6), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
					break;
				case "01":
					FeldHelper.Add(new CFeld.Feld(173, 173, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMGZ", new CFeld.Feld.SetValue(SetHasDBGZ), Baustein.BausteinGemeinsam.BauSteinTyp.DBGZ));
					break;
			}

			FeldHelper.Add(new CFeld.Feld(174, 174, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMBG", new CFeld.Feld.SetValue(SetHasDBBG), Baustein.BausteinGemeinsam.BauSteinTyp.DBBG));
			FeldHelper.Add(new CFeld.Feld(175, 175, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", new CFeld.Feld.SetValue(SetHasDBNA), Baustein.BausteinGemeinsam.BauSteinTyp.DBNA));

			// Version 01 splits 176 to 177 into the DBGB and DBAN flags; 02 and 03 keep two
			// reserve characters there.
			switch (this.VersionsNr)
			{
				case "03":
				case "02":
					FeldHelper.Add(new CFeld.Feld(176, 177, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE7", new CFeld.Feld.SetValue(SetReserve7), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
					break;
				case "01":
					FeldHelper.Add(new CFeld.Feld(176, 176, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMGB", new CFeld.Feld.SetValue(SetHasDBGB), Baustein.BausteinGemeinsam.BauSteinTyp.DBGB));
					break;
			}

			switch (this.VersionsNr)
			{
				case "01":
					FeldHelper.Add(new CFeld.Feld(177, 177, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", new CFeld.Feld.SetValue(SetHasDBAN), Baustein.BausteinGemeinsam.BauSteinTyp.DBAN));
					break;
			}

			// RESERVE8 ends at 190, which is the end of the fixed part for 01 and 02.
			FeldHelper.Add(new CFeld.Feld(178, 190, 13, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE8", new CFeld.Feld.SetValue(SetReserve8), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));

			switch (this.VersionsNr)
			{
				case "03":
					// Only version 03 carries three 32-character IDs, from 191 to 286, which
					// matches its MinSatzLaenge of 286.
					FeldHelper.Add(new CFeld.Feld(191, 222, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "DS-ID", new CFeld.Feld.SetValue(SetDatensatzId), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
					FeldHelper.Add(new CFeld.Feld(223, 254, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "DSID_UR", new CFeld.Feld.SetValue(SetDatensatzIdUrsprung), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
					FeldHelper.Add(new CFeld.Feld(255, 286, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VO-ID", new CFeld.Feld.SetValue(SetVorgangsId), Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
					break;
			}

			// Example: a version 03 buffer of 250 characters fails here because it needs 286.
			// Longer buffers are allowed, and the excess is read as blocks.
			if (this.Zeile.Length < this.MinSatzLaenge)
				throw new ArgumentException(
						String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
						this.GetSatzTyp(this.SatzTyp),
						this.MinSatzLaenge));

			// Checks the table itself: the last field must end exactly at MinSatzLaenge, such as
			// VO-ID at 286 for 03 or RESERVE8 at 190 for 01 and 02. A change that breaks this
			// throws here instead of shifting every block offset.
			if (this.MinSatzLaenge != FeldHelper.Felder[(FeldHelper.Felder.Count - 1)].StelleBis)
				throw new ArgumentException(
						String.Format("Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})",
						this.GetSatzTyp(this.SatzTyp),
						this.MinSatzLaenge,
						FeldHelper.Felder[(FeldHelper.Felder.Count - 1)].StelleBis));

			// The setters run in list order, which is position order. Each block flag setter
			// therefore sees the final Has flags of the blocks to its left when it computes its
			// offset. VERNR's setter runs a second time here.
			this.CFeldHelper = FeldHelper;
			//Initialisierung aller Felder
			foreach (CFeld.Feld Feld in FeldHelper.Felder)
				Feld.Setter(Feld.Name, 0);

			//Wenn die gesamte Zeile länger als die Mindestsatzlänge ist, haben wir Bausteine!
			if (zeile.Length > this.MinSatzLaenge)
			{
				//Die Anzahl der Zeichen der Bausteine ermitteln
				int AnzahlBsZeichen = 0;
				// Sums the lengths of blocks whose identifier check passed. A flagged block with a
				// wrong identifier counts as zero, so its text becomes part of the DBFE remainder.
				// Example: version 01 with DBMM and DBGZ present gives a remainder from 190 +
				// DBMM.Laenge + DBGZ.Laenge. If the buffer ends exactly there, Substring yields an
				// empty string. If it is shorter, DbfeContainer is not assigned here and keeps its
				// prior value.
				if (this.HasDBMM)
					AnzahlBsZeichen += DBMM.Laenge;
				if (this.HasDBMB)
					AnzahlBsZeichen += DBMB.Laenge;
				if (this.HasDBAM)
					AnzahlBsZeichen += DBAM.Laenge;
				if (this.HasDBMS)
					AnzahlBsZeichen += DBMS.Laenge;
				if (this.HasDBGZ)
					AnzahlBsZeichen += DBGZ.Laenge;
				if (this.HasDBBG)
					AnzahlBsZeichen += DBBG.Laenge;
				if (this.HasDBNA)
					AnzahlBsZeichen += DBNA.Laenge;
				if (this.HasDBGB)
					AnzahlBsZeichen += DBGB.Laenge;
				if (this.HasDBAN)
					AnzahlBsZeichen += DBAN.Laenge;
				//Wenn Zeilen-Länge länger als Mindest-Länge + Anzahl Bausteinzeichen, dann muss ein
				//DBFE vorhanden sein
				if (zeile.Length >= (this.MinSatzLaenge + AnzahlBsZeichen))
					this.DbfeContainer = zeile.Substring(this.MinSatzLaenge + AnzahlBsZeichen);
			}
			//Baustein DBFE
			this.SetDBFE(this.DbfeContainer);
		}


		#region --- Bausteine setzen ---
		//DBFE FEHLER
		private void SetDBFE(string dbfeZeile)
		{
			// Called for every record, even when nothing follows the blocks; DBFE gets whatever
			// DbfeContainer holds.
			this.DBFE = new Baustein.DBFE(dbfeZeile);
		}
		#endregion



		#region --- Felder setzen: ---

		/// <summary>
		/// Field setters copy the helper's converted value for the named field into the matching
		/// property. The calls in this constructor always pass index 0.
		/// </summary>
		private void SetFehlerKennzeichen(string name, int index)
		{
			this.FehlerKennzeichen = this.CFeldHelper.GetFieldValueToInt(name, index);
		}

		private void SetFehlerAnzahl(string name, int index)
		{
			this.FehlerAnzahl = this.CFeldHelper.GetFieldValueToInt(name, index);
		}

		private void SetVersicherungsnummer(string name, int index)
		{
			this.Versicherungsnummer = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetMeldegrund(string name, int index)
		{
			this.Meldegrund = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetAktenzeichenKrankenkasse(string name, int index)
		{
			this.AktenzeichenKrankenkasse = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetBbnrArbeitgeber(string name, int index)
		{
			this.BbnrArbeitgeber = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetAktenzeichenVerursacher(string name, int index)
		{
			this.AktenzeichenVerursacher = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetBbnrAbrechnungsStelle(string name, int index)
		{
			this.BbnrAbrechnungsStelle = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetAbgabegrund(string name, int index)
		{
			this.Abgabegrund = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetHasDBMM(string name, int index)
		{
			// DBMM is the first block after the fixed part, so it starts at MinSatzLaenge. The
			// flag is then replaced by the block's own identifier check, so a set flag with a
			// wrong identifier reads as absent and later offsets skip it.
			this.HasDBMM = this.CFeldHelper.GetFieldValueToBool(name, index);
			if (this.HasDBMM)
			{
				this.DBMM = new Baustein.DBMM(Zeile, this.MinSatzLaenge);
				this.HasDBMM = DBMM.KennungKorrekt;
			}
		}

		private void SetHasDBMB(string name, int index)
		{
			this.HasDBMB = this.CFeldHelper.GetFieldValueToBool(name, index);
			if (this.HasDBMB)
			{
				// The offset is the fixed part plus DBMM when present. For version 03 with DBMM,
				// this is 286 + DBMM.Laenge.
				int Start = this.MinSatzLaenge;
				if (this.HasDBMM)
					Start = Start += this.DBMM.Laenge;
				this.DBMB = new Baustein.DBMB(Zeile, Start);
				this.HasDBMB = DBMB.KennungKorrekt;
			}
		}

		private void SetHasDBAM(string name, int index)
		{
			this.HasDBAM = this.CFeldHelper.GetFieldValueToBool(name, index);
			if (this.HasDBAM)
			{
				// DBAM follows DBMM and DBMB. It is reached only in version 03, where both of
				// those flags can exist.
				int Start = this.MinSatzLaenge;
				if (this.HasDBMM)
					Start = Start += this.DBMM.Laenge;
				if (this.HasDBMB)
					Start = Start += this.DBMB.Laenge;
				this.DBAM = new Baustein.DBAM(Zeile, Start);
				this.HasDBAM = DBAM.KennungKorrekt;
			}
		}

		private void SetHasDBMS(string name, int index)
		{
			this.HasDBMS = this.CFeldHelper.GetFieldValueToBool(name, index);
			if (this.HasDBMS)
			{
				// Only version 01 has this flag, and 01 has no DBMB or DBAM flags, so only DBMM
				// can come before DBMS.
				int Start = this.MinSatzLaenge;
				if (this.HasDBMM)
					Start = Start += this.DBMM.Laenge;
				this.DBMS = new Baustein.DBMS(Zeile, Start);
				this.HasDBMS = DBMS.KennungKorrekt;
			}
		}

		private void SetHasDBGZ(string name, int index)
		{
			this.HasDBGZ = this.CFeldHelper.GetFieldValueToBool(name, index);
			if (this.HasDBGZ)
			{
				// DBGZ exists only in version 01 and follows DBMM and DBMS when they are present.
				int Start = this.MinSatzLaenge;
				if (this.HasDBMM)
					Start = Start += this.DBMM.Laenge;
				if (this.HasDBMS)
					Start = Start += this.DBMS.Laenge;
				this.DBGZ = new Baustein.DBGZ(Zeile, Start);
				this.HasDBGZ = DBGZ.KennungKorrekt;
			}
		}

		private void SetHasDBBG(string name, int index)
		{
			this.HasDBBG = this.CFeldHelper.GetFieldValueToBool(name, index);
			if (this.HasDBBG)
			{
				// Adds every block that can come before DBBG in any version. Flags that a version
				// lacks never get a setter call and stay false. So for 03 only MM, MB and AM
				// count, for 02 only MM, and for 01 MM, MS and GZ.
				int Start = this.MinSatzLaenge;
				if (this.HasDBMM)
					Start = Start += this.DBMM.Laenge;
				if (this.HasDBMB)
					Start = Start += this.DBMB.Laenge;
				if (this.HasDBAM)
					Start = Start += this.DBAM.Laenge;
				if (this.HasDBMS)
					Start = Start += this.DBMS.Laenge;
				if (this.HasDBGZ)
					Start = Start += this.DBGZ.Laenge;
				this.DBBG = new Baustein.DBBG(Zeile, Start);
				this.HasDBBG = DBBG.KennungKorrekt;
			}
		}

		private void SetHasDBNA(string name, int index)
		{
			this.HasDBNA = this.CFeldHelper.GetFieldValueToBool(name, index);
			if (this.HasDBNA)
			{
				// DBNA uses the same chain as DBBG, plus DBBG itself.
				int Start = this.MinSatzLaenge;
				if (this.HasDBMM)
					Start = Start += this.DBMM.Laenge;
				if (this.HasDBMB)
					Start = Start += this.DBMB.Laenge;
				if (this.HasDBAM)
					Start = Start += this.DBAM.Laenge;
				if (this.HasDBMS)
					Start = Start += this.DBMS.Laenge;
				if (this.HasDBGZ)
					Start = Start += this.DBGZ.Laenge;
				if (this.HasDBBG)
					Start = Start += this.DBBG.Laenge;
				this.DBNA = new Baustein.DBNA(Zeile, Start);
				this.HasDBNA = DBNA.KennungKorrekt;
			}
		}

		private void SetHasDBGB(string name, int index)
		{
			this.HasDBGB = this.CFeldHelper.GetFieldValueToBool(name, index);
			if (this.HasDBGB)
			{
				// DBGB is reached only in version 01. There, only the MM, MS, GZ, BG and NA terms
				// can be non-zero.
				int Start = this.MinSatzLaenge;
				if (this.HasDBMM)
					Start = Start += this.DBMM.Laenge;
				if (this.HasDBMB)
					Start = Start += this.DBMB.Laenge;
				if (this.HasDBAM)
					Start = Start += this.DBAM.Laenge;
				if (this.HasDBMS)
					Start = Start += this.DBMS.Laenge;
				if (this.HasDBGZ)
					Start = Start += this.DBGZ.Laenge;
				if (this.HasDBBG)
					Start = Start += this.DBBG.Laenge;
				if (this.HasDBNA)
					Start = Start += this.DBNA.Laenge;
				this.DBGB = new Baustein.DBGB(Zeile, Start);
				this.HasDBGB = DBGB.KennungKorrekt;
			}
		}

		private void SetHasDBAN(string name, int index)
		{
			this.HasDBAN = this.CFeldHelper.GetFieldValueToBool(name, index);
			if (this.HasDBAN)
			{
				// DBAN is the last block of version 01. Its offset is 190 plus the lengths of
				// DBMM, DBMS, DBGZ, DBBG, DBNA and DBGB, for each one that is present.
				int Start = this.MinSatzLaenge;
				if (this.HasDBMM)
					Start = Start += this.DBMM.Laenge;
				if (this.HasDBMB)
					Start = Start += this.DBMB.Laenge;
				if (this.HasDBAM)
					Start = Start += this.DBAM.Laenge;
				if (this.HasDBMS)
					Start = Start += this.DBMS.Laenge;
				if (this.HasDBGZ)
					Start = Start += this.DBGZ.Laenge;
				if (this.HasDBBG)
					Start = Start += this.DBBG.Laenge;
				if (this.HasDBNA)
					Start = Start += this.DBNA.Laenge;
				if (this.HasDBGB)
					Start = Start += this.DBGB.Laenge;
				this.DBAN = new Baustein.DBAN(Zeile, Start);
				this.HasDBAN = DBAN.KennungKorrekt;
			}
		}

		/// <summary>
		/// Reserve values are stored as read. Which reserve setters run at all depends on the
		/// record's version.
		/// </summary>
		private void SetReserve1(string name, int index)
		{
			this.Reserve1 = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetReserve2(string name, int index)
		{
			this.Reserve2 = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetReserve3(string name, int index)
		{
			this.Reserve3 = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetReserve4(string name, int index)
		{
			this.Reserve4 = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetReserve5(string name, int index)
		{
			this.Reserve5 = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetReserve6(string name, int index)
		{
			this.Reserve6 = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetReserve7(string name, int index)
		{
			this.Reserve7 = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetReserve8(string name, int index)
		{
			this.Reserve8 = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// The three ID setters are registered, and so called, only for version 03.
		/// </summary>
		private void SetDatensatzId(string name, int index)
		{
			this.DatensatzId = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetDatensatzIdUrsprung(string name, int index)
		{
			this.DatensatzIdUrsprung = this.CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetVorgangsId(string name, int index)
		{
			this.VorgangsId = this.CFeldHelper.GetFieldValueToString(name, index);
		}
		#endregion
		/// <summary>
		/// The setters fill these properties once during construction. A property whose field the
		/// version does not define keeps its default: null for strings, 0 for integers.
		/// </summary>
		public int FehlerKennzeichen { get; private set; }
		public int FehlerAnzahl { get; private set; }
		public string Versicherungsnummer { get; private set; }
		public string Meldegrund { get; private set; }
		public string AktenzeichenKrankenkasse { get; private set; }
		public string BbnrArbeitgeber { get; private set; }
		public string AktenzeichenVerursacher { get; private set; }
		public string BbnrAbrechnungsStelle { get; private set; }
		public string Abgabegrund { get; private set; }
		/// <summary>
		/// Each flag is true only if its field was set and the block's identifier was correct.
		/// Flags absent from the version stay false.
		/// </summary>
		public bool HasDBMM { get; private set; }
		public bool HasDBMB { get; private set; }
		public bool HasDBAM { get; private set; }
		public bool HasDBMS { get; private set; }
		public bool HasDBGZ { get; private set; }
		public bool HasDBBG { get; private set; }
		public bool HasDBNA { get; private set; }
		public bool HasDBGB { get; private set; }
		public bool HasDBAN { get; private set; }
		/// <summary>
		/// Reserve1 is read in 02 and 03, where 03 spans 76 to 92 and 02 only 76 to 77. Reserve2 is
		/// read in 01 and 02, Reserve5 and Reserve6 only in 02, Reserve7 in 02 and 03. Reserve3,
		/// Reserve4 and Reserve8 are read in every version.
		/// </summary>
		public string Reserve1 { get; private set; }
		public string Reserve2 { get; private set; }
		public string Reserve3 { get; private set; }
		public string Reserve4 { get; private set; }
		public string Reserve5 { get; private set; }
		public string Reserve6 { get; private set; }
		public string Reserve7 { get; private set; }
		public string Reserve8 { get; private set; }
		/// <summary>
		/// Only version 03 fills these three; for 01 and 02 they stay null.
		/// </summary>
		public string DatensatzId { get; private set; }
		public string DatensatzIdUrsprung { get; private set; }
		public string VorgangsId { get; private set; }
	}
}
