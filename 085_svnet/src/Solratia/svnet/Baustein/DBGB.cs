using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
	/// <summary>
	/// DBGB, Geburtsparameter<br/>
	/// Baustein Broker-Version 07
	/// </summary>
	public class DBGB : BausteinGemeinsam
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="zeile">Puffer</param>
		/// <param name="offset">Offset</param>
		public DBGB(string zeile, int offset)
		{
			SteinTyp = BauSteinTyp.DBGB;
			if (string.IsNullOrEmpty(zeile)) {throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");}

			// The fields run without gaps: 4+30+20+20+8+1+34 = 117, which ends at GBOT's
			// StelleBis. Changing any width shifts every later start, and Laenge has to follow.
			Laenge = 117;
			OffSet = offset;
			MaxAnzahl = 1;
			Anzahl = 1;
			Zeile = zeile;
			var felder = new Feld.CFeld(Zeile, OffSet);
			felder.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
			// GBNA, GBVOSA and GBNAZU are Pflichtangabe, while the others are Mussangabe. They are
			// read the same way here.
			felder.Add(new Feld.CFeld.Feld(5, 34, 30, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "GBNA", SetGeburtsname));
			felder.Add(new Feld.CFeld.Feld(35, 54, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "GBVOSA", SetVorsatz));
			felder.Add(new Feld.CFeld.Feld(55, 74, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "GBNAZU", SetZusatz));
			// GBDT and GE hold the same widths as in DBGA but start at 75 and 83 instead of 5 and
			// 13.
			felder.Add(new Feld.CFeld.Feld(75, 82, 8, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "GBDT", SetGeburtsdatum));
			felder.Add(new Feld.CFeld.Feld(83, 83, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "GE", SetGeschlecht));
			felder.Add(new Feld.CFeld.Feld(84, 117, 34, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "GBOT", SetGeburtsort));

			// This checks the whole buffer length against Laenge. OffSet is not added.
			if (Zeile.Length < Laenge)
			{
				throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
			}

			// Die Feldliste mit den Variablen 'zeile', 'Anzahl', 'MaxAnzahl' und 'Laenge' überprüfen
			if (Laenge != felder.Felder[felder.Felder.Count - 1].StelleBis)
			{
				throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
			}

			// und hier werden die Felder in einem für den Baustein passenden Format aus dem Datenpuffer gelesen
			CFeldHelper = felder;
			foreach (var f in felder.Felder)
			{
				// Always index 0, since this block holds a single record.
				f.Setter.Invoke(f.Name, 0);
				// If KennungKorrekt turns false, reading stops and later properties such as
				// Geburtsort stay null.
				if (!KennungKorrekt) {break;}
			}
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Geburtsname"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetGeburtsname(string name, int index)
		{
			Geburtsname = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Vorsatz"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetVorsatz(string name, int index)
		{
			Vorsatz = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Zusatz"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetZusatz(string name, int index)
		{
			Zusatz = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Geburtsdatum"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetGeburtsdatum(string name, int index)
		{
			Geburtsdatum = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Geschlecht"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetGeschlecht(string name, int index)
		{
			Geschlecht = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Geburtsort"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetGeburtsort(string name, int index)
		{
			Geburtsort = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Liefert gesetzte GBNA
		/// </summary>
		public string Geburtsname { get; private set; }
		/// <summary>
		/// Liefert gesetzte GBVOSA
		/// </summary>
		public string Vorsatz { get; private set; }
		/// <summary>
		/// Liefert gesetzte GBNAZU
		/// </summary>
		public string Zusatz { get; private set; }
		/// <summary>
		/// Liefert gesetzte GBDT
		/// </summary>
		public string Geburtsdatum { get; private set; }
		/// <summary>
		/// Liefert gesetzte GE
		/// </summary>
		public string Geschlecht { get; private set; }
		/// <summary>
		/// Liefert gesetzte GBOT
		/// </summary>
		public string Geburtsort { get; private set; }
	}
}
