using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
  /// <summary>
  /// <para>DBKE - Daten zur Beendigung eines Arbeitsverhältnisses</para>
  /// </summary>
  /// <remarks>4.2.0 - 31.12.2012</remarks>
  public class DBKE : BausteinGemeinsam
  {
    #region public Properties

    /// <summary>
    /// <para>Enddatum des Arbeitsverhältnisses</para>
    /// <para>ARBEITSVERHAELTNIS-ENDE</para>
    /// <para>JJJJMMTT</para>
    /// <para>M (registrierung und Voranmeldung), K (Beendigung)</para>
    /// <para>f,e</para>
    /// </summary>
    public string ArbeitsverhaeltnisEnde { get; private set; }

    /// <summary>
    /// <para>Enddatum des Beschäftigungsverhältnisses</para>
    /// <para>BESCHAEFTIGUNGSVERHAELTNIS-ENDE</para>
    /// <para>JJJJMMTT</para>
    /// <para>M (Nievtll), K (B), O (K)</para>
    /// <para>f,e</para>
    /// </summary>
    public string BeschaeftigungsverhaeltnisEnde { get; private set; }

    /// <summary>
    /// <para>Befristeter Arbeitsvertrag</para>
    /// <para>BEFR</para>
    /// <para>0 = unbefristet</para>
    /// <para>1 = befristet</para>
    /// </summary>
    public string BefristeterArbeitsVertrag { get; private set; }

    /// <summary>
    /// <para>Schriftliche Befristungsabrede</para>
    /// <para>SCHR-BEFRISTUNG</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string SchriftlicheBefristung { get; private set; }

    /// <summary>
    /// <para>Datum des Ursprungsbefristung</para>
    /// <para>URSP-BEFR-DATUM</para>
    /// <para>JJJJMMTT</para>
    /// <para>M (B)</para>
    /// <para>e</para>
    /// </summary>
    public string DatumUrspBefristung { get; private set; }

    /// <summary>
    /// <para>Abschluss befristeter Arbeitsvertrag</para>
    /// <para>ABSCHL-BEFRISTETER-AV</para>
    /// <para>JJJJMMTT</para>
    /// <para>B (Nievtll), M (B)</para>
    /// <para>e</para>
    /// </summary>
    public string AbschlussBefristeterArbeitsvertrag { get; private set; }

    /// <summary>
    /// <para>Befristeter Arbeitsvertrag verlängert?</para>
    /// <para>VERL-BEFR-AV</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string BefristeterArbeitsvertragVerlaengert { get; private set; }

    /// <summary>
    /// <para>Letzte Verlängerung des Arbeitsvertrag</para>
    /// <para>VERLAENGERUNG-BEFR-AV</para>
    /// <para>JJJJMMTT</para>
    /// <para>M (b)</para>
    /// <para>e</para>
    /// </summary>
    public string VerlaengerungBefristeterArbeitsvertrag { get; private set; }

    /// <summary>
    /// <para>Befristet und äLi 2 Monate?</para>
    /// <para>BEFR-und-2-M</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// <para>Siehe Kannangabe siehe KM 5063 für den regulären Ausweis der Übergangsregelung</para>
    /// </summary>
    public string BefristetundLaengegAls2Monate { get; private set; }

    /// <summary>
    /// <para>Kündigung des Arbeitsvertrags?</para>
    /// <para>KUEND-AV</para>
    /// <para>JJJJMMTT</para>
    /// </summary>
    public string KuendigungArbeitsvertrag { get; private set; }

    /// <summary>
    /// <para>Unwiderrufliche Freistellung des Beschäftigten mit Weiterzahlung des Arbeitsentgelts zugesichert?</para>
    /// <para>UWFREI-WEITERZ</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string UnwiderruflicheFreistellungMitWeiterzahlung { get; private set; }

    /// <summary>
    /// <para>Beginn der unwiderruflichen Freistellung mit Weiterzahlung des Arbeitsentgelts</para>
    /// <para>DAT-UW-FREI-WEITERZ</para>
    /// <para>JJJJMMTT</para>
    /// <para>B (d)</para>
    /// <para>e</para>
    /// </summary>
    public string BeginnUnwiderruflicheFreistellungMitWeiterzahlung { get; private set; }

    /// <summary>
    /// <para>Letzte vollständige Entgeltabrechnung</para>
    /// <para>DAT-LETZ-ENTGELTABRECH</para>
    /// <para>JJJJMM</para>
    /// <para>B (k)</para>
    /// <para>e</para>
    /// </summary>
    public string LetzteVollstaendigeEntgeltAbrechnung { get; private set; }

    /// <summary>
    /// <para>Kündigung des Arbeitsvertrags durch?</para>
    /// <para>KUEND-AV-VON</para>
    /// <para>0 = Arbeitgeber</para>
    /// <para>1 = Arbeitnehmer</para>
    /// </summary>
    public string KuendigungArbeitsvertragDurch { get; private set; }

    /// <summary>
    /// <para>Kündigung schriftlich?</para>
    /// <para>KUEND-SCH</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string KuendigungSchriftlich { get; private set; }

    /// <summary>
    /// <para>Betriebsbedingte Kündigung?</para>
    /// <para>KUEND-BETR</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string BetriebsbedingteKuendigung { get; private set; }

    /// <summary>
    /// <para>Kündigungsschutzklage gegen Kündigung erhoben?</para>
    /// <para>KUEND-SCHUTZ-KL</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string KuendigungsschutzKlage { get; private set; }

    /// <summary>
    /// <para>Art der Zustellung der Kündigung</para>
    /// <para>KUEND-ZU</para>
    /// <para>0 = Persönliche Übergabe an den Beschäftigten</para>
    /// <para>1 = Schriftlich per Post (mit Zugangsnachweis)</para>
    /// <para>2 = Sonstiges schriftliche Art der Zustellung</para>
    /// </summary>
    public string ArtDerZustellungDerKuendigung { get; private set; }

    /// <summary>
    /// <para>Anlass der Kündigung</para>
    /// <para>KUEND-ANL</para>
    /// <para>0 = ordentliche Kündigung</para>
    /// <para>1 = außerordentliche Kündigung</para>
    /// </summary>
    public string Kuendigungsanlass { get; private set; }

    /// <summary>
    /// <para>Anlass der Kündigung - Abmahnung der Beschäftigten</para>
    /// <para>KUEND-ANL-AMAHN</para>
    /// <para>0 = Anlass war keine Abmahnung des Beschäftigten</para>
    /// </summary>
    public string KuendigungsanlassAbmahnung { get; private set; }

    /// <summary>
    /// <para>Datum der Abmahnung der Beschäftigten</para>
    /// <para>DAT-AMAHN</para>
    /// <para>JJJJMMTT</para>
    /// <para>B (K)</para>
    /// <para>e</para>
    /// </summary>
    public string DatumDerAbmahnung { get; private set; }

    /// <summary>
    /// <para>Kündigungsvereinbarungen zur Abwicklung des Arbeitsverhältnisses (z. B. vereinbarte Abfindung)</para>
    /// <para>ZUS-KUEND-VEREINB</para>
    /// <para>0 = keine zusätzlichen Kündigungsvereinbarungen</para>
    /// </summary>
    public string ZusaetzlicheKuendigungsVereinbarungen { get; private set; }

    /// <summary>
    /// <para>Sozialauswahl durchgeführt?</para>
    /// <para>SOZIAL-AUSW</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string SozialauswahlVorgenommen { get; private set; }

    /// <summary>
    /// <para>Sozialauswahl von Arbeitsagentur oder Agentur für Arbeit geprüft?</para>
    /// <para>SA-PRUEF-VON</para>
    /// <para>000 = Arbeitsagentur hat Sozialauswahl nicht geprüft</para>
    /// </summary>
    public string SozialauswahlPruefungVonArbeitsagentur { get; private set; }

    /// <summary>
    /// <para>Kündigung des Arbeitsvertrages durch Agentur für Arbeit - Wäre Kündigung wann zugegangen?</para>
    /// <para>KUEND-AA-WANN</para>
    /// <para>JJJJMMTT</para>
    /// <para>B (S)</para>
    /// <para>e</para>
    /// </summary>
    public string KuendigungDurchAGWaereWann { get; private set; }

    /// <summary>
    /// <para>Kündigung des Arbeitsvertrages durch Agentur für Arbeit - Wäre Kündigung zu welchem Zeitpunkt zugegangen</para>
    /// <para>KUEND-AA-ZU</para>
    /// <para>JJJJMMTT</para>
    /// <para>B (S)</para>
    /// <para>e</para>
    /// </summary>
    public string KuendigungDurchAGWaereZuWelchemZeitpunkt { get; private set; }

    /// <summary>
    /// <para>Frist zwischen dem Tag des Zugangs der Kündigung und dem Ende des Beschäftigungsverhältnisses</para>
    /// <para>KUEND-FRIST</para>
    /// <para>FALSCH: Fristzeiteinheit</para>
    /// </summary>
    public string Kuendigungsfrist { get; private set; }

    /// <summary>
    /// <para>Fristenzeiteinheit</para>
    /// <para>KUEND-FRIST-EINH</para>
    /// <para>0 = Tage</para>
    /// <para>1 = Wochen</para>
    /// <para>2 = Monate</para>
    /// <para>3 = Vierteljahre</para>
    /// <para>4 = Halbjahre</para>
    /// <para>5 = Jahre</para>
    /// </summary>
    public string KuendigungsfristZeiteinheit { get; private set; }

    /// <summary>
    /// <para>Bezugszeitpunkt für die Kündigungsfrist</para>
    /// <para>KUEND-FRIST-BEZUGSZPT</para>
    /// <para>0 = Kalendertage</para>
    /// <para>1 = Wochentage</para>
    /// <para>2 = Monatsdaten</para>
    /// <para>3 = Vierteljahre</para>
    /// <para>4 = Halbjahre</para>
    /// <para>5 = Jahre</para>
    /// </summary>
    public string BezugszeitpunktKuendigungsfrist { get; private set; }

    /// <summary>
    /// <para>Ausschluss der Kündigung (aufgrund besonderer Bestimmungen)?</para>
    /// <para>KUEND-AUSSCH</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string AusschlussDerKuendigung { get; private set; }

    /// <summary>
    /// <para>Ausschluss der Kündigung (aufgrund besonderer Bestimmungen) zeitlich unbegrenzt?</para>
    /// <para>KUEND-AUSSCH-UNB</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string ZeitlichUnbegrenzterAusschluss { get; private set; }

    /// <summary>
    /// <para>Grund für Aufhebung des Arbeitsvertrages (ohne Abfindung)</para>
    /// <para>AV-AUFH-OHNE-ABF</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string GrundFuerAufhebung { get; private set; }

    /// <summary>
    /// <para>Ordentliche Kündigung nur gegen Leistung</para>
    /// <para>OK-GEG-LZ</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// <para>Siehe Kannangabe OKGL</para>
    /// </summary>
    public string OrdentlicheKuendigungNurGegenLeistung { get; private set; }

    /// <summary>
    /// <para>Fristgebundene Kündigung?</para>
    /// <para>OK-FRIST-GEB</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string FristgebundeneKuendigung { get; private set; }

    /// <summary>
    /// <para>Leistungszahlung im Zeitraum zwischen Eingang der Kündigungserklärung bei der Arbeitgeberin und Beendigung des Arbeitsverhältnisses</para>
    /// <para>LZ-ENT-BEI-BEEND</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// <para>Siehe Kannangabe KM5056 für die Ausstellung einer Arbeitsbescheinigung</para>
    /// </summary>
    public string LeistungszahlungBeiBeendigung { get; private set; }

    /// <summary>
    /// <para>Ungewissheit über Leistungszahlung - Grund für Ungewissheit über Leistungszahlung</para>
    /// <para>LZ-ENT-BEI-BEEND-GRUND</para>
    /// <para>00 = keine Ungewissheit</para>
    /// </summary>
    public string GrundFuerUngewissheitAufLeistungszahlung { get; private set; }

    /// <summary>
    /// <para>Abfindung?</para>
    /// <para>ABFIND</para>
    /// <para>0 = nein</para>
    /// </summary>
    public string Abfindung { get; private set; }

    /// <summary>
    /// <para>Abfindung - Höhe der vereinbarten Abfindung - brutto</para>
    /// <para>ABFIND-HOEHE</para>
    /// <para>9999999999</para>
    /// </summary>
    public string AbfindungHoeheBrutto { get; private set; }

    /// <summary>
    /// <para>Betriebszugehörigkeit in Beschäftigungsjahren</para>
    /// <para>BETR-ZUGEH-JAHRE</para>
    /// </summary>
    public string BetriebsZugehoerigkeit { get; private set; }

    /// <summary>
    /// <para>Arbeitsentgelt nach Ende der Beschäftigung?</para>
    /// <para>BV-ENT-RUECKW</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string ArbeitsentgeltNachEnde { get; private set; }

    /// <summary>
    /// <para>Arbeitsentgelt nach Ende der Beschäftigung bis</para>
    /// <para>BV-ENT-RUECKW-BIS</para>
    /// <para>JJJJMMTT</para>
    /// </summary>
    public string ArbeitsentgeltNachEndeBis { get; private set; }

    /// <summary>
    /// <para>Urlaubsabgeltung bei Beendigung?</para>
    /// <para>UR-ABGELTUNG</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string UrlaubsabgeltungBeiBeendigung { get; private set; }

    /// <summary>
    /// <para>Urlaubsdauer nach dem Ende der Beschäftigung in Tagen</para>
    /// <para>BV-URL-TAGE</para>
    /// <para>99999999 = Urlaubsdauer nach dem Ende der Beschäftigung in Tagen</para>
    /// </summary>
    public string UrlaubsdauerNachEnde { get; private set; }

    /// <summary>
    /// <para>Vorruhestandsleistungen bei Beendigung?</para>
    /// <para>VORRUHE-LEIST</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string VorruhestandsleistungBeiBeendigung { get; private set; }

    /// <summary>
    /// <para>Beginn der Vorruhestandsleistungen bei Beendigung</para>
    /// <para>VORRUHE-LEIST-DAT</para>
    /// <para>JJJJMMTT</para>
    /// </summary>
    public string BeginnVorruhestandsleistungBeiBeendigung { get; private set; }

    /// <summary>
    /// <para>Vorruhestandsgeld bei Beendigung</para>
    /// <para>VORRUHE-GELD</para>
    /// <para>9999999999</para>
    /// </summary>
    public string VorruhestandsgeldBeiBeendigung { get; private set; }

    /// <summary>
    /// <para>Abfindung bis zu 0,5 Monatsentgelten je Beschäftigungsjahr?</para>
    /// <para>ABFIND-MONAT-HOM</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string AbfindungBisZu05Monatsentgelte { get; private set; }

    /// <summary>
    /// <para>Wäre Abfindung gezahlt worden, wenn Recht auf Leistung bestanden hätte?</para>
    /// <para>WAER-ABF-GEZ-WO</para>
    /// <para>0 = nein</para>
    /// <para>1 = ja</para>
    /// </summary>
    public string WaereAbfindungGezahltWorden { get; private set; }

    /// <summary>
    /// <para>Befristung hätte spätestens bis zum Tag geendet</para>
    /// <para>BFRIST-HAETTE-GEEN</para>
    /// <para>99999999 = Befristung hätte spätestens bis zum Tag geendet</para>
    /// </summary>
    public string BefristungHaetteGeendet { get; private set; }

    #endregion
    #region public Methotes

    /// <summary>
    /// Builds the DBKE block from a fixed-width line. It reads the fields starting at offset, using
    /// the layout chosen by versionsNrAlg. It throws ArgumentException when the buffer is empty or
    /// shorter than the layout, or when the layout's last field does not end at Laenge. Every value
    /// is stored as the raw substring, with no parsing into dates or numbers.
    /// </summary>
    public DBKE(string zeile, int offset, string versionsNrAlg)
    {
      SteinTyp = BauSteinTyp.DBKE;

      // Both null and empty input are rejected here, before any field is registered. Because of
      // this, the later length check never sees a null Zeile.
      if (string.IsNullOrEmpty(zeile))
      {
        throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      }

      // The block occurs once per record, so the maximum and the actual count are both fixed at 1.
      OffSet = offset;
      MaxAnzahl = 1;
      Anzahl = 1;
      Zeile = zeile;

      // Field positions are 1-based and inclusive. They are read relative to OffSet within Zeile,
      // so the same layout works wherever the block begins in the line.
      CFeld c = new CFeld(Zeile, OffSet);

      // Each Feld lists start, end and width. Width is always end minus start plus one, for
      // example 1..4 gives 4. Any edit has to keep all three consistent and the ranges contiguous,
      // with no gaps or overlaps between fields.
      c.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
      // An 8-character numeric field holds a date in JJJJMMTT form. The same width is used for
      // every date field in this block.
      c.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVEND", SetArbeitsverhaeltnisEnde, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "BVEND", SetBeschaeftigungsverhaeltnisEnde, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(21, 21, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFR", SetBefristeterArbeitsVertrag, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(22, 22, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFSCHR", SetSchriftlicheBefristung, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(23, 30, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFURSP", SetDatumUrspBefristung, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(31, 38, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFABSCHL", SetAbschlussBefristeterArbeitsvertrag, BauSteinTyp.Ohne));
      // This flag is the only conditional mandatory field in the common part. The condition itself
      // is evaluated by CFeld, not here.
      c.Add(new Feld.CFeld.Feld(39, 39, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "VLBAV", SetBefristeterArbeitsvertragVerlaengert, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(40, 47, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFABVL", SetVerlaengerungBefristeterArbeitsvertrag, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(48, 48, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFRL", SetBefristetundLaengegAls2Monate, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(49, 56, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVKUEAM", SetKuendigungArbeitsvertrag, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(57, 57, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVUWFWZ", SetUnwiderruflicheFreistellungMitWeiterzahlung, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(58, 65, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVUWFWZBEG", SetBeginnUnwiderruflicheFreistellungMitWeiterzahlung, BauSteinTyp.Ohne));
      // This field is 6 characters wide because it holds only year and month (JJJJMM), not a full
      // date.
      c.Add(new Feld.CFeld.Feld(66, 71, 6, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVLETZTRL", SetLetzteVollstaendigeEntgeltAbrechnung, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(72, 72, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVKUEDU", SetKuendigungArbeitsvertragDurch, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(73, 73, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVKUESCH", SetKuendigungSchriftlich, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(74, 74, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVKUEBETR", SetBetriebsbedingteKuendigung, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(75, 75, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVKUESCHUKL", SetKuendigungsschutzKlage, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(76, 76, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVKUEZUST", SetArtDerZustellungDerKuendigung, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(77, 77, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVKUEAL", SetKuendigungsanlass, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(78, 78, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVKUEALAM", SetKuendigungsanlassAbmahnung, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(79, 86, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVAMDAT", SetDatumDerAbmahnung, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(87, 87, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVKUEZVB", SetZusaetzlicheKuendigungsVereinbarungen, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(88, 88, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "SAW", SetSozialauswahlVorgenommen, BauSteinTyp.Ohne));
      // SA-PRUEF-VON is 3 characters wide, matching its documented "000" value.
      c.Add(new Feld.CFeld.Feld(89, 91, 3, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "SAWPRSC", SetSozialauswahlPruefungVonArbeitsagentur, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(92, 99, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AGKUEAM", SetKuendigungDurchAGWaereWann, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(100, 107, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AGKUEZU", SetKuendigungDurchAGWaereZuWelchemZeitpunkt, BauSteinTyp.Ohne));
      // The notice period is read as 3 alphanumeric characters and kept as text. Its unit comes
      // from KFZE and its reference point from KFBZ, which follow immediately.
      c.Add(new Feld.CFeld.Feld(108, 110, 3, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "KF", SetKuendigungsfrist, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(111, 111, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "KFZE", SetKuendigungsfristZeiteinheit, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(112, 112, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "KFBZ", SetBezugszeitpunktKuendigungsfrist, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(113, 113, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "KA", SetAusschlussDerKuendigung, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(114, 114, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "KAU", SetZeitlichUnbegrenzterAusschluss, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(115, 115, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "KAUAUG", SetGrundFuerAufhebung, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(116, 116, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "OKGL", SetOrdentlicheKuendigungNurGegenLeistung, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(117, 117, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "OKGLFG", SetFristgebundeneKuendigung, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(118, 118, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVENLZ", SetLeistungszahlungBeiBeendigung, BauSteinTyp.Ohne));
      // This reason field is 2 characters wide, matching its documented "00" value.
      c.Add(new Feld.CFeld.Feld(119, 120, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVENLZG", SetGrundFuerUngewissheitAufLeistungszahlung, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(121, 121, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ABF", SetAbfindung, BauSteinTyp.Ohne));
      // The severance amount is 10 numeric characters (122..131). It is stored as the raw digit
      // string, so any scaling or decimal places are left to the consumer.
      c.Add(new Feld.CFeld.Feld(122, 131, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ABFHOE", SetAbfindungHoeheBrutto, BauSteinTyp.Ohne));
      // Years of service are read as 2 alphanumeric characters.
      c.Add(new Feld.CFeld.Feld(132, 133, 2, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "BETZU", SetBetriebsZugehoerigkeit, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(134, 134, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "BVEGEN", SetArbeitsentgeltNachEnde, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(135, 142, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "BVEGENB", SetArbeitsentgeltNachEndeBis, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(143, 143, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVENUAG", SetUrlaubsabgeltungBeiBeendigung, BauSteinTyp.Ohne));
      // The holiday duration is 8 numeric characters wide, the same width as a date field, but it
      // holds a number of days rather than a date.
      c.Add(new Feld.CFeld.Feld(144, 151, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "BVENUR", SetUrlaubsdauerNachEnde, BauSteinTyp.Ohne));
      c.Add(new Feld.CFeld.Feld(152, 152, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVENVL", SetVorruhestandsleistungBeiBeendigung, BauSteinTyp.Ohne));
      // This is the last field shared by both layouts. It ends at 160, and everything after it
      // depends on versionsNrAlg.
      c.Add(new Feld.CFeld.Feld(153, 160, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVENVGB", SetBeginnVorruhestandsleistungBeiBeendigung, BauSteinTyp.Ohne));

      // The layout of the block's tail depends on the procedure version. Only "02" and "03" select
      // the 175-character layout. Null, an empty string or any other value falls through to the
      // 172-character layout.
      if (versionsNrAlg != null && (versionsNrAlg == "02" || versionsNrAlg == "03"))
      {
        // Laenge must equal the StelleBis of the last field added in this branch.
        Laenge = 175;

        // In the "02"/"03" layout the early-retirement amount is only 5 characters wide
        // (161..165). Every following field therefore starts 5 positions earlier than in the other
        // layout: ABFMONAT at 166 instead of 171, ABFGEZ at 167 instead of 172.
        c.Add(new Feld.CFeld.Feld(161, 165, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVENVG", SetVorruhestandsgeldBeiBeendigung, BauSteinTyp.Ohne));

        c.Add(new Feld.CFeld.Feld(166, 166, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ABFMONAT", SetAbfindungBisZu05Monatsentgelte, BauSteinTyp.Ohne));

        c.Add(new Feld.CFeld.Feld(167, 167, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ABFGEZ", SetWaereAbfindungGezahltWorden, BauSteinTyp.Ohne));

        // This field exists only in the "02"/"03" layout and is the last one there, so it defines
        // Laenge 175 (168..175, width 8). In the other layout it is never registered, and
        // BefristungHaetteGeendet stays null.
        c.Add(new Feld.CFeld.Feld(168, 175, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BFHG", SetBefristungHaetteGeendet, BauSteinTyp.Ohne));
      }
      else
      {
        // Laenge must equal the StelleBis of the last field added in this branch, here ABFGEZ at
        // 172.
        Laenge = 172;

        // In this layout the early-retirement amount is 10 characters wide (161..170), matching
        // the 10-digit amount format used for ABFHOE. The two flags follow at 171 and 172, and 172
        // is Laenge.
        c.Add(new Feld.CFeld.Feld(161, 170, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVENVG", SetVorruhestandsgeldBeiBeendigung, BauSteinTyp.Ohne));

        c.Add(new Feld.CFeld.Feld(171, 171, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ABFMONAT", SetAbfindungBisZu05Monatsentgelte, BauSteinTyp.Ohne));

        // ABFGEZ is the last field in this layout, so its end position 172 must equal Laenge for
        // the check below to pass.
        c.Add(new Feld.CFeld.Feld(172, 172, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ABFGEZ", SetWaereAbfindungGezahltWorden, BauSteinTyp.Ohne));
      }

      // This check can only run after the version branch, because Laenge is assigned there. A
      // buffer that is longer than Laenge is accepted, and the extra characters are not read. A
      // shorter buffer throws before any field is read, so no property is left half filled.
      if (Zeile.Length < Laenge)
      {
        throw new ArgumentException(
          string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
            GetSteinTyp(SteinTyp), Laenge));
      }

      // The last field registered must end exactly at Laenge. This catches a field that is added,
      // removed or resized in one branch without Laenge being updated to match. For example, in
      // the "02"/"03" branch BFHG ends at 175, which equals Laenge. If a field were appended after
      // it, this check would throw.
      if (Laenge != c.Felder[(c.Felder.Count - 1)].StelleBis)
      {
        throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
      }

      // CFeldHelper must be assigned before the loop below, because every setter reads its value
      // through CFeldHelper. Assigning it afterwards would make the first setter fail on a null
      // helper.
      CFeldHelper = c;

      // Each field's setter runs in registration order with occurrence index 0, the only index,
      // since MaxAnzahl is 1. The first field is the "KE" identifier handled by SetKennung.
      // KennungKorrekt is tested after every setter, so once it is false the loop stops and all
      // later properties stay null.
      foreach (var feld in c.Felder)
      {
        feld.Setter(feld.Name, 0);
        if (KennungKorrekt == false)
        {
          break;
        }
      }
    }

    #endregion
    #region private Helper Methotes

    /// <summary>
    /// Each setter copies one field's raw text into its property, looked up by field name and
    /// occurrence index. The setters are called only through the loop in the constructor, after
    /// CFeldHelper has been assigned.
    /// </summary>
    void SetArbeitsverhaeltnisEnde(string name, int index)
    {
      ArbeitsverhaeltnisEnde = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetBeschaeftigungsverhaeltnisEnde(string name, int index)
    {
      BeschaeftigungsverhaeltnisEnde = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetBefristeterArbeitsVertrag(string name, int index)
    {
      BefristeterArbeitsVertrag = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetSchriftlicheBefristung(string name, int index)
    {
      SchriftlicheBefristung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetDatumUrspBefristung(string name, int index)
    {
      DatumUrspBefristung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetAbschlussBefristeterArbeitsvertrag(string name, int index)
    {
      AbschlussBefristeterArbeitsvertrag = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetBefristeterArbeitsvertragVerlaengert(string name, int index)
    {
      BefristeterArbeitsvertragVerlaengert = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetVerlaengerungBefristeterArbeitsvertrag(string name, int index)
    {
      VerlaengerungBefristeterArbeitsvertrag = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetBefristetundLaengegAls2Monate(string name, int index)
    {
      BefristetundLaengegAls2Monate = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetKuendigungArbeitsvertrag(string name, int index)
    {
      KuendigungArbeitsvertrag = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetUnwiderruflicheFreistellungMitWeiterzahlung(string name, int index)
    {
      UnwiderruflicheFreistellungMitWeiterzahlung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetBeginnUnwiderruflicheFreistellungMitWeiterzahlung(string name, int index)
    {
      BeginnUnwiderruflicheFreistellungMitWeiterzahlung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetLetzteVollstaendigeEntgeltAbrechnung(string name, int index)
    {
      LetzteVollstaendigeEntgeltAbrechnung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetKuendigungArbeitsvertragDurch(string name, int index)
    {
      KuendigungArbeitsvertragDurch = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetKuendigungSchriftlich(string name, int index)
    {
      KuendigungSchriftlich = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetBetriebsbedingteKuendigung(string name, int index)
    {
      BetriebsbedingteKuendigung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetKuendigungsschutzKlage(string name, int index)
    {
      KuendigungsschutzKlage = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetArtDerZustellungDerKuendigung(string name, int index)
    {
      ArtDerZustellungDerKuendigung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetKuendigungsanlass(string name, int index)
    {
      Kuendigungsanlass = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetKuendigungsanlassAbmahnung(string name, int index)
    {
      KuendigungsanlassAbmahnung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetDatumDerAbmahnung(string name, int index)
    {
      DatumDerAbmahnung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetZusaetzlicheKuendigungsVereinbarungen(string name, int index)
    {
      ZusaetzlicheKuendigungsVereinbarungen = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetSozialauswahlVorgenommen(string name, int index)
    {
      SozialauswahlVorgenommen = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetSozialauswahlPruefungVonArbeitsagentur(string name, int index)
    {
      SozialauswahlPruefungVonArbeitsagentur = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetKuendigungDurchAGWaereWann(string name, int index)
    {
      KuendigungDurchAGWaereWann = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetKuendigungDurchAGWaereZuWelchemZeitpunkt(string name, int index)
    {
      KuendigungDurchAGWaereZuWelchemZeitpunkt = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetKuendigungsfrist(string name, int index)
    {
      Kuendigungsfrist = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetKuendigungsfristZeiteinheit(string name, int index)
    {
      KuendigungsfristZeiteinheit = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetBezugszeitpunktKuendigungsfrist(string name, int index)
    {
      BezugszeitpunktKuendigungsfrist = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetAusschlussDerKuendigung(string name, int index)
    {
      AusschlussDerKuendigung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetZeitlichUnbegrenzterAusschluss(string name, int index)
    {
      ZeitlichUnbegrenzterAusschluss = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetGrundFuerAufhebung(string name, int index)
    {
      GrundFuerAufhebung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetOrdentlicheKuendigungNurGegenLeistung(string name, int index)
    {
      OrdentlicheKuendigungNurGegenLeistung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetFristgebundeneKuendigung(string name, int index)
    {
      FristgebundeneKuendigung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetLeistungszahlungBeiBeendigung(string name, int index)
    {
      LeistungszahlungBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetGrundFuerUngewissheitAufLeistungszahlung(string name, int index)
    {
      GrundFuerUngewissheitAufLeistungszahlung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetAbfindung(string name, int index)
    {
      Abfindung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetAbfindungHoeheBrutto(string name, int index)
    {
      AbfindungHoeheBrutto = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetBetriebsZugehoerigkeit(string name, int index)
    {
      BetriebsZugehoerigkeit = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetArbeitsentgeltNachEnde(string name, int index)
    {
      ArbeitsentgeltNachEnde = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetArbeitsentgeltNachEndeBis(string name, int index)
    {
      ArbeitsentgeltNachEndeBis = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetUrlaubsabgeltungBeiBeendigung(string name, int index)
    {
      UrlaubsabgeltungBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetUrlaubsdauerNachEnde(string name, int index)
    {
      UrlaubsdauerNachEnde = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetVorruhestandsleistungBeiBeendigung(string name, int index)
    {
      VorruhestandsleistungBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetBeginnVorruhestandsleistungBeiBeendigung(string name, int index)
    {
      BeginnVorruhestandsleistungBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
    }
    /// <summary>
    /// This field's width differs by version: 5 characters in "02"/"03", 10 otherwise. Callers that
    /// compare the value across versions must allow for the different lengths.
    /// </summary>
    void SetVorruhestandsgeldBeiBeendigung(string name, int index)
    {
      VorruhestandsgeldBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetAbfindungBisZu05Monatsentgelte(string name, int index)
    {
      AbfindungBisZu05Monatsentgelte = CFeldHelper.GetFieldValueToString(name, index);
    }
    void SetWaereAbfindungGezahltWorden(string name, int index)
    {
      WaereAbfindungGezahltWorden = CFeldHelper.GetFieldValueToString(name, index);
    }
    /// <summary>
    /// This property is filled only in the "02"/"03" layout. In every other version it stays null.
    /// </summary>
    void SetBefristungHaetteGeendet(string name, int index)
    {
      BefristungHaetteGeendet = CFeldHelper.GetFieldValueToString(name, index);
    }

    #endregion

  }
}
