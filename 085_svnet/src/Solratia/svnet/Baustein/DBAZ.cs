/*
 * Parses a fixed-width 22-character DBAZ block from a text line into four string properties. The
 * constructor checks the input and describes each column range as a CFeld.Feld with a setter
 * callback. It then checks that the last range ends exactly at the declared length and runs the
 * callbacks in table order. Each callback reads its text from the shared CFeldHelper by field
 * name, so CFeldHelper must be assigned before the first callback runs.
 */
using System;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
	/// <summary>
	/// Klasse für DBAZ
	/// </summary>
	public class DBAZ : BausteinGemeinsam

	{
		#region Eigenschaften

		#region public


		/// <summary>
		/// Die ArbeitszeitWoechentlich des Steintyps
		/// </summary>
		public String ArbeitszeitWoechentlich
		{
			get; private set;
		}

		/// <summary>
		/// Die ArbeitszeitVergleich des Steintyps
		/// </summary>
		public String ArbeitszeitVergleich
		{
			get; private set;
		}

		/// <summary>
		/// Die GrundArbeitszeitAendereung des Steintyps
		/// </summary>
		public String GrundArbeitszeitAenderung
		{
			get; private set;
		}

		/// <summary>
		/// Die ArbeitszeitAendereungBeginn des Steintyps
		/// </summary>
		public String ArbeitszeitAenderungBeginn
		{
			get; private set;
		}

		#endregion public

		#endregion Eigenschaften



		#region Konstruktor
		/// <summary>
		/// Konstruktor Klasse DBAZ
		/// </summary>
		/// <param name="zeile">Ein String (der Baustein)</param>
		/// <param name="offset">Die Anfangsposition in der Zeile</param>
		public DBAZ(String zeile, Int32 offset)
			: base()
		{

			// SteinTyp is set before anything else because every error message below reads it
			// through GetSteinTyp.
			SteinTyp = BauSteinTyp.DBAZ;
			//Länge hier fest !!
			if (String.IsNullOrEmpty(zeile))
			{
				throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
			}

			// The block length is fixed at 22; it must fit in the input and must equal the end of
			// the last field range.
			Laenge = 22;
			OffSet = offset;
			MaxAnzahl = 99;
			Anzahl = 1;
			Zeile = zeile;

			CFeld feld = new CFeld(Zeile, OffSet);

			// Each Feld takes start and end position, width, data type, required or optional kind,
			// name and setter. Width is end minus start plus one, so 15 to 22 gives 8, and the
			// ranges follow one another without gaps from 1 to 22.
			feld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
			feld.Add(new CFeld.Feld(5, 8, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT WOECHENTLICH", SetArbeitszeitWoechentlich));
			feld.Add(new CFeld.Feld(9, 12, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT VERGLEICH", SetArbeitszeitVergleich));
			feld.Add(new CFeld.Feld(13, 14, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "GRUND ARBEITSZEITAENDERUNG", SetGrundArbeitszeitAenderung));
			feld.Add(new CFeld.Feld(15, 22, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEITAENDERUNG BEGINN", SetArbeitszeitAenderungBeginn));

			// A string of 21 characters or fewer is rejected here, before any value is read.
			if (Zeile.Length < Laenge)
			{
				throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
			}
			// Guards the field table itself: if a range is added or changed so that the last one
			// no longer ends at Laenge, construction fails.
			if (Laenge != feld.Felder[feld.Felder.Count - 1].StelleBis)
			{
				throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
			}
			// Must be assigned before the loop, since every setter reads through CFeldHelper.
			CFeldHelper = feld;
			foreach (CFeld.Feld t in feld.Felder)
			{
				t.Setter(t.Name, 0);
				// The KE setter runs first; if KennungKorrekt is false after it, the constructor
				// returns and the later properties keep their default null.
				if (!KennungKorrekt)
				{
					return;
				}
			}
		}

		#endregion Konstruktor

		#region private

		/// <summary>
		/// Looks the value up by field name and index in CFeldHelper and stores the returned text
		/// unchanged. Only the constructor loop calls these setters.
		/// </summary>
		private void SetArbeitszeitWoechentlich(String name, Int32 index)
		{
			ArbeitszeitWoechentlich = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetArbeitszeitVergleich(String name, Int32 index)
		{
			ArbeitszeitVergleich = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetGrundArbeitszeitAenderung(String name, Int32 index)
		{
			GrundArbeitszeitAenderung = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetArbeitszeitAenderungBeginn(String name, Int32 index)
		{
			ArbeitszeitAenderungBeginn = CFeldHelper.GetFieldValueToString(name, index);
		}

		#endregion private

	}
}
