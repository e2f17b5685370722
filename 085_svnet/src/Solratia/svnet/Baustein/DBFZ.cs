/*
 * Parses a 22-character DBFZ block from a text line into three string properties. The constructor
 * describes four consecutive column ranges with setter callbacks and checks the input length and
 * that the last range ends at 22. It then runs the callbacks in order against the shared
 * CFeldHelper, stopping once KennungKorrekt is false.
 */
using System;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
	/// <summary>
	/// Klasse für DBFZ
	/// </summary>
	public class DBFZ : BausteinGemeinsam

	{
		/// <summary>
		/// Konstruktor Klasse DBFZ
		/// </summary>
		/// <param name="zeile">Ein String (der Baustein)</param>
		/// <param name="offset">Die Anfangsposition in der Zeile</param>
		public DBFZ(String zeile, Int32 offset)
			: base()
		{

			// Set first so that the error messages can name the block type through GetSteinTyp.
			SteinTyp = BauSteinTyp.DBFZ;
			//Länge hier fest !!
			if (String.IsNullOrEmpty(zeile))
			{
				throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
			}

			// Fixed at 22: the ranges 1-4, 5-12, 13-14 and 15-22 add up to 4+8+2+8.
			Laenge = 22;
			OffSet = offset;
			MaxAnzahl = 99;
			Anzahl = 1;
			Zeile = zeile;

			CFeld feld = new CFeld(Zeile, OffSet);

			feld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
			// BEGINN FEHLZEIT is marked MussangabeBedingungen, unlike the two Kannangabe fields
			// after it.
			feld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN FEHLZEIT", SetBeginnFehlZeit));
			feld.Add(new CFeld.Feld(13, 14, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ART DER FEHLZEIT", SetArtDerFehlZeit));
			feld.Add(new CFeld.Feld(15, 22, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ENDE FEHLZEIT", SetEndeFehlZeit));

			// A line of 21 characters or fewer is rejected before any value is read.
			if (Zeile.Length < Laenge)
			{
				throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
			}
			if (Laenge != feld.Felder[feld.Felder.Count - 1].StelleBis)
			{
				throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
			}
			// Must be assigned before the loop, because each setter reads through CFeldHelper.
			CFeldHelper = feld;
			foreach (CFeld.Feld t in feld.Felder)
			{
				t.Setter(t.Name, 0);
				// If the KE check leaves KennungKorrekt false, the constructor returns and the
				// later properties stay null.
				if (!KennungKorrekt)
				{
					return;
				}
			}
		}

		#region Eigenschaften

		#region public


		/// <summary>
		/// Die BeginnFehlZeit des Steintyps
		/// </summary>
		public String BeginnFehlZeit
		{
			get; private set;
		}

		/// <summary>
		/// Die ArtDerFehlZeit des Steintyps
		/// </summary>
		public String ArtDerFehlZeit
		{
			get; private set;
		}

		/// <summary>
		/// Die EndeFehlZeit des Steintyps
		/// </summary>
		public String EndeFehlZeit
		{
			get; private set;
		}

		#endregion public

		#endregion Eigenschaften

		#region private

		/// <summary>
		/// Reads the value by field name and index from CFeldHelper and keeps the returned text
		/// unchanged. Only the constructor loop calls it.
		/// </summary>
		private void SetBeginnFehlZeit(String name, Int32 index)
		{
			BeginnFehlZeit = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetArtDerFehlZeit(String name, Int32 index)
		{
			ArtDerFehlZeit = CFeldHelper.GetFieldValueToString(name, index);
		}

		private void SetEndeFehlZeit(String name, Int32 index)
		{
			EndeFehlZeit = CFeldHelper.GetFieldValueToString(name, index);
		}

		#endregion private

	}
}
