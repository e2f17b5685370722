namespace Solratia.svnet.Baustein
{
	/// <summary>
	/// DBGA, Geburtsdatum<br/>
	/// Baustein Broker-Version 06
	/// </summary>
	public class DBGA : BausteinGemeinsam
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="zeile">Puffer</param>
		/// <param name="offset">Offset</param>
		public DBGA(string zeile, int offset)
		{
			// The type is set before the empty check because the error message reads it through
			// GetSteinTyp.
			SteinTyp = BauSteinTyp.DBGA;
			if (string.IsNullOrEmpty(zeile)) {throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");}

			// Fields are 1-based and inclusive: KE 1-4, GBDT 5-12, GE 13. Laenge must equal the
			// last field's StelleBis, so a new field means raising it.
			Laenge = 13;
			OffSet = offset;
			MaxAnzahl = 1;
			Anzahl = 1;
			Zeile = zeile;
			var felder = new Feld.CFeld(Zeile, OffSet);
			felder.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
			felder.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "GBDT", SetGeburtsdatum));
			felder.Add(new Feld.CFeld.Feld(13, 13, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "GE", SetGeschlecht));

			// The minimum is Laenge alone, with no allowance for OffSet.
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
				// Index 0 is the only record, since MaxAnzahl is 1.
				f.Setter.Invoke(f.Name, 0);
				// Once KennungKorrekt is false, the remaining setters are skipped and their
				// properties stay null.
				if (!KennungKorrekt) {break;}
			}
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
		/// Liefert gesetzte GEBURTSDATUM
		/// </summary>
		public string Geburtsdatum { get; private set; }
		/// <summary>
		/// Liefert gesetzte GESCHLECHT
		/// </summary>
		public string Geschlecht { get; private set; }
	}
}
