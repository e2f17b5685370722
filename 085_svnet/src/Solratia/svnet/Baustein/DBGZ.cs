namespace Solratia.svnet.Baustein
{
	/// <summary>
	/// DBGZ, Gesamtentgelt zu Zeitraum<br/>
	/// Baustein Broker-Version 09
	/// </summary>
	public class DBGZ : BausteinGemeinsam
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="zeile">Puffer</param>
		/// <param name="offset">Offset</param>
		public DBGZ(string zeile, int offset)
		{
			SteinTyp = BauSteinTyp.DBGZ;
			if (string.IsNullOrEmpty(zeile)) {throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");}

			// The 19 fields cover positions 1 to 95 without gaps. RESERVE11 is a single character
			// at 95, which gives the total.
			Laenge = 95;
			OffSet = offset;
			MaxAnzahl = 1;
			Anzahl = 1;
			Zeile = zeile;
			var felder = new Feld.CFeld(Zeile, OffSet);
			felder.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
			// Each field is a single character, KENNZST at 5 and KENNZGLZ at 6. KENNZGLZ is
			// declared numeric.
			felder.Add(new Feld.CFeld.Feld(5, 5, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung));
			felder.Add(new Feld.CFeld.Feld(6, 6, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KENNZGLZ", SetGleitzone));
			// GAEG and EGAEG are 6-digit numeric fields at 7-12 and 13-18. They are returned as
			// text, not as numbers.
			felder.Add(new Feld.CFeld.Feld(7, 12, 6, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "GAEG", SetGesamtentgelt));
			felder.Add(new Feld.CFeld.Feld(13, 18, 6, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "EGAEG", SetEinmalzahlung));
			// SVTAGE has two digits, so it holds values 00 to 99 only.
			felder.Add(new Feld.CFeld.Feld(19, 20, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "SVTAGE", SetSvTage));
			// RESERVE1 sits between SVTAGE and ZRBG. It must stay 4 characters wide, or ZRBG would
			// no longer start at 25.
			felder.Add(new Feld.CFeld.Feld(21, 24, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1));
			// ZRBG 25-32 and ZREN 33-40 are 8-digit numeric fields and are kept as strings.
			felder.Add(new Feld.CFeld.Feld(25, 32, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn));
			felder.Add(new Feld.CFeld.Feld(33, 40, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZREN", SetZeitraumEnde));
			// RESERVE2 to RESERVE10 are 6 characters each: 41 + 9×6 = 95 would overshoot, so
			// RESERVE10 ends at 94 and RESERVE11 fills position 95.
			felder.Add(new Feld.CFeld.Feld(41, 46, 6, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2));
			felder.Add(new Feld.CFeld.Feld(47, 52, 6, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3));
			felder.Add(new Feld.CFeld.Feld(53, 58, 6, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", SetReserve4));
			felder.Add(new Feld.CFeld.Feld(59, 64, 6, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE5", SetReserve5));
			felder.Add(new Feld.CFeld.Feld(65, 70, 6, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE6", SetReserve6));
			felder.Add(new Feld.CFeld.Feld(71, 76, 6, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE7", SetReserve7));
			felder.Add(new Feld.CFeld.Feld(77, 82, 6, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE8", SetReserve8));
			felder.Add(new Feld.CFeld.Feld(83, 88, 6, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE9", SetReserve9));
			felder.Add(new Feld.CFeld.Feld(89, 94, 6, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE10", SetReserve10));
			felder.Add(new Feld.CFeld.Feld(95, 95, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "RESERVE11", SetReserve11));

			// Only the raw buffer length is compared with Laenge here. The offset does not take
			// part.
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
				// Index 0 is used because MaxAnzahl and Anzahl are both 1.
				f.Setter.Invoke(f.Name, 0);
				// If the check fails on KE, every later property, including the reserves, is left
				// null.
				if (!KennungKorrekt) {break;}
			}
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Stornierung"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetStornierung(string name, int index)
		{
			Stornierung = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Gleitzone"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetGleitzone(string name, int index)
		{
			Gleitzone = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Gesamtentgelt"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetGesamtentgelt(string name, int index)
		{
			Gesamtentgelt = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Einmalzahlung"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetEinmalzahlung(string name, int index)
		{
			Einmalzahlung = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="SvTage"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetSvTage(string name, int index)
		{
			SvTage = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Reserve1"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetReserve1(string name, int index)
		{
			Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="ZeitraumBeginn"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetZeitraumBeginn(string name, int index)
		{
			ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="ZeitraumEnde"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetZeitraumEnde(string name, int index)
		{
			ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Reserve2"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetReserve2(string name, int index)
		{
			Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Reserve3"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetReserve3(string name, int index)
		{
			Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Reserve4"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetReserve4(string name, int index)
		{
			Reserve4 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Reserve5"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetReserve5(string name, int index)
		{
			Reserve5 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Reserve6"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetReserve6(string name, int index)
		{
			Reserve6 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Reserve7"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetReserve7(string name, int index)
		{
			Reserve7 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Reserve8"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetReserve8(string name, int index)
		{
			Reserve8 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Reserve9"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetReserve9(string name, int index)
		{
			Reserve9 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Reserve10"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetReserve10(string name, int index)
		{
			Reserve10 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Setzt die Eigenschaft <see cref="Reserve11"/>
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		private void SetReserve11(string name, int index)
		{
			Reserve11 = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Liefert gesetztes KENNZST
		/// </summary>
		public string Stornierung { get; private set; }
		/// <summary>
		/// Liefert gesetztes KENNZGLZ
		/// </summary>
		public string Gleitzone { get; private set; }
		/// <summary>
		/// Liefert gesetztes GAEG
		/// </summary>
		public string Gesamtentgelt { get; private set; }
		/// <summary>
		/// Liefert gesetztes EGAEG
		/// </summary>
		public string Einmalzahlung { get; private set; }
		/// <summary>
		/// Liefert gesetztes SVTAGE
		/// </summary>
		public string SvTage { get; private set; }
		/// <summary>
		/// Liefert gesetztes RESERVE1
		/// </summary>
		public string Reserve1 { get; private set; }
		/// <summary>
		/// Liefert gesetztes ZRBG
		/// </summary>
		public string ZeitraumBeginn { get; private set; }
		/// <summary>
		/// Liefert gesetztes ZREN
		/// </summary>
		public string ZeitraumEnde { get; private set; }
		/// <summary>
		/// Liefert gesetztes RESERVE2
		/// </summary>
		public string Reserve2 { get; private set; }
		/// <summary>
		/// Liefert gesetztes RESERVE3
		/// </summary>
		public string Reserve3 { get; private set; }
		/// <summary>
		/// Liefert gesetztes RESERVE4
		/// </summary>
		public string Reserve4 { get; private set; }
		/// <summary>
		/// Liefert gesetztes RESERVE5
		/// </summary>
		public string Reserve5 { get; private set; }
		/// <summary>
		/// Liefert gesetztes RESERVE6
		/// </summary>
		public string Reserve6 { get; private set; }
		/// <summary>
		/// Liefert gesetztes RESERVE7
		/// </summary>
		public string Reserve7 { get; private set; }
		/// <summary>
		/// Liefert gesetztes RESERVE8
		/// </summary>
		public string Reserve8 { get; private set; }
		/// <summary>
		/// Liefert gesetztes RESERVE9
		/// </summary>
		public string Reserve9 { get; private set; }
		/// <summary>
		/// Liefert gesetztes RESERVE10
		/// </summary>
		public string Reserve10 { get; private set; }
		/// <summary>
		/// Liefert gesetztes RESERVE11
		/// </summary>
		public string Reserve11 { get; private set; }
	}
}
