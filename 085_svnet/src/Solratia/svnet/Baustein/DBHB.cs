namespace Solratia.svnet.Baustein
{
	/// <summary>
	///		<c>DBHB</c> - Höherversicherung<br/>
	///		Baustein Broker-Version 04 - 09
	/// </summary>
	public class DBHB : BausteinGemeinsam
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <remarks>
		///		<c>DBHB</c>-Datenelemente in <c>Zeile</c> <i>ab</i> Adresse <paramref name="offset"/> durch Setzen von Teilstrukturen
		///		(siehe Member-Properties und -Methoden) umwandeln.
		/// </remarks>
		/// <param name="zeile">
		///		Datenpuffer
		///	</param>
		/// <param name="offset">
		///		Die SVNET-Nachricht beginnt i.d.R. ab Adresse <c>1</c> im Datenpuffer <c>Zeile</c>. Bei der Fehlerfall-Unterroutine
		///		ist der Nachrichtenanfang im Datenpuffer <c>Zeile</c> auf die Adresse <c>Zeile[OffSet]</c> zu verschieben.
		///	</param>
		public DBHB(string zeile, int offset)
		{
			SteinTyp = BauSteinTyp.DBHB;
			if (string.IsNullOrEmpty(zeile)) {throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");}

			// Layout: KE 1-4, VZHB 5, HB 6-13, so Laenge is 13.
			Laenge = 13;
			OffSet = offset;
			MaxAnzahl = 1;
			Anzahl = 1;
			// Unlike the other blocks, the offset counts here. For example, OffSet 5 needs at
			// least 18 characters. This check runs before the field list is built.
			if (zeile.Length < Laenge + OffSet) {throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));}
			Zeile = zeile;
			// MaxAnzahl is also passed to CFeld, unlike the two-argument form in the other blocks.
			var felder = new Feld.CFeld(Zeile, OffSet, MaxAnzahl);
			felder.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
			// VZHB is a one-character sign that is read apart from the 8-character HB amount.
			felder.Add(new Feld.CFeld.Feld(5, 5, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "VZHB", SetVorzHoeherversBeitr));
			felder.Add(new Feld.CFeld.Feld(6, 13, 8, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "HB", SetHoeherversBeitr));

			// Die Feldliste mit den Variablen 'zeile', 'Anzahl', 'MaxAnzahl' und 'Laenge' überprüfen
			if (Laenge != felder.Felder[felder.Felder.Count - 1].StelleBis)
			{
				throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
			}

			// und hier werden die Felder in einem für den Baustein passenden Format aus dem Datenpuffer gelesen
			CFeldHelper = felder;
			// CFeldHelper was set just above, so the setters can read through it. Each call uses
			// record 0.
			foreach (var f in felder.Felder)
			{
				f.Setter.Invoke(f.Name, 0);
				// If KennungKorrekt is false, VZHB and HB are not read and stay null.
				if (!KennungKorrekt) {break;}
			}
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="VorzHoeherversBeitr"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetVorzHoeherversBeitr(string name, int index)
		{
			VorzHoeherversBeitr = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="HoeherversBeitr"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetHoeherversBeitr(string name, int index)
		{
			HoeherversBeitr = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Liefert gesetztes Vorzeichen VZHB
		/// </summary>
		public string VorzHoeherversBeitr { get; private set; }
		/// <summary>
		/// Liefert gesetzten Höherversicherungsbeitrag HB
		/// </summary>
		public string HoeherversBeitr { get; private set; }
	}
}
