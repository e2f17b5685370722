/*
 * Parses one fixed-width text record into string properties, one per field. The constructor picks
 * one of two column layouts by comparing the version string with "08". It registers each field
 * with its 1-based start and end position and a setter delegate in a CFeld helper. It then checks
 * the buffer length and the layout's own end position, and calls every setter in order so that
 * each property reads its value back through the helper. Parsing stops after any setter once
 * KennungKorrekt reads false.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
	/// <summary>
	/// Members used but not declared here, such as SteinTyp, Laenge, Zeile, KennungKorrekt and
	/// CFeldHelper, come from BausteinGemeinsam, since this class is not declared partial.
	/// </summary>
	public class DBAE : BausteinGemeinsam
	{
		/// <summary>
		/// zeile is the raw record text, offset is handed to CFeld together with it, and
		/// dslwVersion only selects the layout.
		/// </summary>
		public DBAE(string zeile, int offset, string dslwVersion)
		{
			SteinTyp = BauSteinTyp.DBAE;

			// A null or empty buffer is rejected before any state beyond SteinTyp is set, so the
			// message can already name the block type.
			if (string.IsNullOrEmpty(zeile)) throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));

			OffSet = offset;

			// The block occurs exactly once, which is why every setter below is called with index
			// 0.
			MaxAnzahl = 1;
			Anzahl = 1;
			Zeile = zeile;

			// The helper is filled in a local variable and published to CFeldHelper only after
			// both length checks pass.
			var cFeldHelper = new CFeld(Zeile, OffSet);
			
			// This is an exact string comparison: any other value, including null or "8", selects
			// the 173-character layout.
			if (dslwVersion == "08")
			{
				// Field widths equal end minus start plus one; for example, 5..12 gives 8. The
				// fields are contiguous and the last one ends at 157.
				Laenge = 157;
				// KE is registered first, so its setter runs first in the loop below and the
				// identifier check happens before any other field is read.
				cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "WAEHREEL-BRUTTO", SetWaehrEelBrutto, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-BEGINN 1", SetBeginn1, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-ENDE 1", SetEnde1, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRUTTO-1", SetBrutto1, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTO-1", SetNetto1, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(45, 52, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UMGEWAE", SetUmgewArbEntgelt, BauSteinTyp.Ohne));
				// ENTGART is a single character, which is why the later fields start at 54 rather
				// than 53 + 8.
				cFeldHelper.Add(new CFeld.Feld(53, 53, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ENTGART", SetEntgeltart, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(54, 61, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-1", SetBruttoArbEntgelt1, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(62, 69, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-1", SetNettoArbEntgelt1, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(70, 77, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 2", SetBeginn2, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(78, 85, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 2", SetEnde2, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(86, 93, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-2", SetBruttoArbEntgelt2, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(94, 101, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-2", SetNettoArbEntgelt2, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(102, 109, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 3", SetBeginn3, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(110, 117, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 3", SetEnde3, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(118, 125, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-3", SetBruttoArbEntgelt3, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(126, 133, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-3", SetNettoArbEntgelt3, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(134, 141, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZKV", SetEinmalzahlungKv, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(142, 149, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZRV", SetEinmalzahlungRv, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(150, 157, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZALV", SetEinmalzahlungAv, BauSteinTyp.Ohne));
			}
			else
			{
				// 173 is 157 plus the two 8-character fields FREISTBRUTTO and FREISTNETTO inserted
				// at 5..20. Every later field moves by 16; for example, WAEHREEL-BRUTTO goes from
				// 5..12 to 21..28 and EZALV from 150..157 to 166..173.
				Laenge = 173;
				cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
				// These two fields exist only in this layout, so in the "08" layout FreistBrutto
				// and FreistNetto are never assigned and stay null.
				cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FREISTBRUTTO", SetFreistBrutto, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FREISTNETTO", SetFreistNetto, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "WAEHREEL-BRUTTO", SetWaehrEelBrutto, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-BEGINN 1", SetBeginn1, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EAZ-ENDE 1", SetEnde1, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(45, 52, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRUTTO-1", SetBrutto1, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(53, 60, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTO-1", SetNetto1, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(61, 68, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UMGEWAE", SetUmgewArbEntgelt, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(69, 69, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ENTGART", SetEntgeltart, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(70, 77, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-1", SetBruttoArbEntgelt1, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(78, 85, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-1", SetNettoArbEntgelt1, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(86, 93, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 2", SetBeginn2, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(94, 101, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 2", SetEnde2, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(102, 109, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-2", SetBruttoArbEntgelt2, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(110, 117, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-2", SetNettoArbEntgelt2, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(118, 125, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-BEGINN 3", SetBeginn3, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(126, 133, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EAZ-ENDE 3", SetEnde3, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(134, 141, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTOAE-3", SetBruttoArbEntgelt3, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(142, 149, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOAE-3", SetNettoArbEntgelt3, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(150, 157, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZKV", SetEinmalzahlungKv, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(158, 165, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZRV", SetEinmalzahlungRv, BauSteinTyp.Ohne));
				cFeldHelper.Add(new CFeld.Feld(166, 173, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZALV", SetEinmalzahlungAv, BauSteinTyp.Ohne));
			}

			// This check runs after the layout is chosen because Laenge depends on it. Buffers
			// longer than Laenge are accepted.
			if (Zeile.Length < Laenge) throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

			// The last registered field must end exactly at Laenge. This catches a layout table
			// edited without updating Laenge; for example, in the "08" layout EZALV ends at 157.
			if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
				throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

			// The setters read through the CFeldHelper property rather than the local variable, so
			// this assignment must come before the loop.
			CFeldHelper = cFeldHelper;

			// Setters run in registration order, so properties fill in field order. Each receives
			// the field name it was registered with, which it uses to look up its value.
			foreach (var item in cFeldHelper.Felder)
			{
				item.Setter.Invoke(item.Name, 0);
				// Returning here leaves every property whose field comes later unassigned (null).
				// The object is still constructed and no exception is thrown.
				if (!KennungKorrekt)
					return;
			}
		}

		/// <summary>
		/// All values are kept as the strings that GetFieldValueToString returns; no parsing into
		/// numbers happens in this class.
		/// </summary>
		public string FreistBrutto { get; private set; }

		/// <summary>
		/// Each setter matches the (name, index) delegate shape expected by CFeld.Feld and reads
		/// the field with that name at that occurrence index.
		/// </summary>
		private void SetFreistBrutto(string name, int index) => FreistBrutto = CFeldHelper.GetFieldValueToString(name, index);

		public string FreistNetto { get; private set; }

		private void SetFreistNetto(string name, int index) => FreistNetto = CFeldHelper.GetFieldValueToString(name, index);

		public string WaehrEelBrutto { get; private set; }

		/// <summary>
		/// WAEHREEL-BRUTTO sits at 5..12 or 21..28 depending on the layout. The lookup is by name,
		/// so the setter itself is the same for both.
		/// </summary>
		private void SetWaehrEelBrutto(string name, int index) => WaehrEelBrutto = CFeldHelper.GetFieldValueToString(name, index);

		public string Beginn1 { get; private set; }

		/// <summary>
		/// EAZ group 1 (begin, end, gross, net) is registered as Mussangabe in both layouts, while
		/// groups 2 and 3 use MussangabeBedingungen.
		/// </summary>
		private void SetBeginn1(string name, int index) => Beginn1 = CFeldHelper.GetFieldValueToString(name, index);

		public string Ende1 { get; private set; }

		private void SetEnde1(string name, int index) => Ende1 = CFeldHelper.GetFieldValueToString(name, index);

		public string Brutto1 { get; private set; }

		private void SetBrutto1(string name, int index) => Brutto1 = CFeldHelper.GetFieldValueToString(name, index);

		public string Netto1 { get; private set; }

		private void SetNetto1(string name, int index) => Netto1 = CFeldHelper.GetFieldValueToString(name, index);

		public string UmgewArbEntgelt { get; private set; }

		private void SetUmgewArbEntgelt(string name, int index) => UmgewArbEntgelt = CFeldHelper.GetFieldValueToString(name, index);

		public string Entgeltart { get; private set; }

		/// <summary>
		/// ENTGART is the only one-character field apart from the four-character KE.
		/// </summary>
		private void SetEntgeltart(string name, int index) => Entgeltart = CFeldHelper.GetFieldValueToString(name, index);

		public string BruttoArbEntgelt1 { get; private set; }

		/// <summary>
		/// BRUTTOAE and NETTOAE come in three numbered pairs, each following its own EAZ begin/end
		/// pair in the second and third groups.
		/// </summary>
		private void SetBruttoArbEntgelt1(string name, int index) => BruttoArbEntgelt1 = CFeldHelper.GetFieldValueToString(name, index);

		public string NettoArbEntgelt1 { get; private set; }

		private void SetNettoArbEntgelt1(string name, int index) => NettoArbEntgelt1 = CFeldHelper.GetFieldValueToString(name, index);

		public string Beginn2 { get; private set; }

		/// <summary>
		/// Group 2 and 3 setters are identical in shape to group 1. Only the field name and
		/// property differ, so adding a group means adding both a Feld entry and a setter like
		/// these.
		/// </summary>
		private void SetBeginn2(string name, int index) => Beginn2 = CFeldHelper.GetFieldValueToString(name, index);

		public string Ende2 { get; private set; }

		private void SetEnde2(string name, int index) => Ende2 = CFeldHelper.GetFieldValueToString(name, index);

		public string BruttoArbEntgelt2 { get; private set; }

		private void SetBruttoArbEntgelt2(string name, int index) => BruttoArbEntgelt2 = CFeldHelper.GetFieldValueToString(name, index);

		public string NettoArbEntgelt2 { get; private set; }

		private void SetNettoArbEntgelt2(string name, int index) => NettoArbEntgelt2 = CFeldHelper.GetFieldValueToString(name, index);

		public string Beginn3 { get; private set; }

		private void SetBeginn3(string name, int index) => Beginn3 = CFeldHelper.GetFieldValueToString(name, index);

		public string Ende3 { get; private set; }

		private void SetEnde3(string name, int index) => Ende3 = CFeldHelper.GetFieldValueToString(name, index);

		public string BruttoArbEntgelt3 { get; private set; }

		private void SetBruttoArbEntgelt3(string name, int index) => BruttoArbEntgelt3 = CFeldHelper.GetFieldValueToString(name, index);

		public string NettoArbEntgelt3 { get; private set; }

		private void SetNettoArbEntgelt3(string name, int index) => NettoArbEntgelt3 = CFeldHelper.GetFieldValueToString(name, index);

		public string EinmalzahlungKv { get; private set; }

		/// <summary>
		/// The three EZ fields are the last fields in both layouts, so any new field appended after
		/// them changes the StelleBis value compared with Laenge.
		/// </summary>
		private void SetEinmalzahlungKv(string name, int index) => EinmalzahlungKv = CFeldHelper.GetFieldValueToString(name, index);

		public string EinmalzahlungRv { get; private set; }

		private void SetEinmalzahlungRv(string name, int index) => EinmalzahlungRv = CFeldHelper.GetFieldValueToString(name, index);

		public string EinmalzahlungAv { get; private set; }

		/// <summary>
		/// EZALV is the field whose StelleBis must equal Laenge in the constructor check.
		/// </summary>
		private void SetEinmalzahlungAv(string name, int index) => EinmalzahlungAv = CFeldHelper.GetFieldValueToString(name, index);
	}
}
