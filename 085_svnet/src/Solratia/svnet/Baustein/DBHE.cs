namespace Solratia.svnet.Baustein
{
	/// <summary>
	/// DBHE, Höherversicherung-Ende<br/>
	/// Baustein Broker-Version 03
	/// </summary>
	public class DBHE : BausteinGemeinsam
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="zeile">Puffer</param>
		/// <param name="offset">Offset</param>
		/// <param name="dslwVersion">Version des Bausteins</param>
		public DBHE(string zeile, int offset, string dslwVersion)
		{
			SteinTyp = BauSteinTyp.DBHE;
			if (string.IsNullOrEmpty(zeile)) {throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");}

			// Laenge is not set here because it depends on the chosen layout below.
			OffSet = offset;
			MaxAnzahl = 1;
			Anzahl = 1;
			Zeile = zeile;

			var felder = new Feld.CFeld(Zeile, OffSet);

			// Only "08", "09" and "10" select the 28-character layout. Null, an empty string or
			// any other value falls to the 29-character one.
			if (dslwVersion != null && (dslwVersion == "08" || dslwVersion == "09" || dslwVersion == "10"))
			{
				// KE 1-4, ZAHL-BEGINN 5-12, EEL-BRUTTO 13-20, EEL-NETTO 21-28. This layout has no
				// ZAWE, so ZahlWeise stays null.
				Laenge = 28;
				felder.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
				felder.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZAHL-BEGINN", SetZahlBeginn));
				felder.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "EEL-BRUTTO", SetEelBrutto));
				felder.Add(new Feld.CFeld.Feld(21, 28, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "EEL-NETTO", SetEelNetto));
			}
			else
			{
				// A one-digit ZAWE at 13 moves EEBR to 14-21 and EENE to 22-29, which makes this
				// layout one character longer.
				Laenge = 29;
				felder.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
				// The field names differ from the other layout, but the same setters fill the same
				// properties.
				felder.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZABG", SetZahlBeginn));
				felder.Add(new Feld.CFeld.Feld(13, 13, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZAWE", SetZahlWeise));
				felder.Add(new Feld.CFeld.Feld(14, 21, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "EEBR", SetEelBrutto));
				felder.Add(new Feld.CFeld.Feld(22, 29, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "EENE", SetEelNetto));
			}

			// This runs after the layout is chosen, because Laenge is only known then. OffSet is
			// not included.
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
				f.Setter.Invoke(f.Name, 0);
				// Once KennungKorrekt is false, reading stops and the payment fields stay null.
				if (!KennungKorrekt) {break;}
			}
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="ZahlBeginn"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetZahlBeginn(string name, int index)
		{
			ZahlBeginn = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="ZahlWeise"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetZahlWeise(string name, int index)
		{
			ZahlWeise = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="EelBrutto"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetEelBrutto(string name, int index)
		{
			EelBrutto = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="EelNetto"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetEelNetto(string name, int index)
		{
			EelNetto = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Liefert gesetztes ZAHL-BEGINN
		/// </summary>
		public string ZahlBeginn { get; private set; }
		/// <summary>
		/// Liefert gesetztes ZAWE
		/// </summary>
		public string ZahlWeise { get; private set; }
		/// <summary>
		/// Liefert gesetztes EEL-BRUTTO
		/// </summary>
		public string EelBrutto { get; private set; }
		/// <summary>
		/// Liefert gesetztes EEL-NETTO
		/// </summary>
		public string EelNetto { get; private set; }
	}
}
