/*
 * Parses one fixed-width DBLT record line into string properties. The field layout depends on
 * dslwVersion: "10" has a short 77-character layout, while every other value, including null, uses
 * a 197-character layout. Versions other than "07" to "09" and "10" add one more field that ends
 * at position 212. The constructor builds a CFeld list of position ranges, each paired with a
 * setter. It checks the line length against the layout end, then calls every setter in list order.
 * Each setter looks up its value by field name through CFeldHelper, so one setter can serve
 * differently named fields in different layouts.
 */
using System;
using Solratia.svnet.Feld;
namespace Solratia.svnet.Baustein
{
/// <summary>
/// A single-occurrence block: Anzahl and MaxAnzahl are both 1, and every setter is called with
/// index 0.
/// </summary>
public class DBLT : BausteinGemeinsam
{
/// <summary>
/// Comes from BV-SEIT at positions 5 to 12, which is the same in every layout.
/// </summary>
public string BeschaeftigtVon 
{
get; private set;
}
public string BeschaeftigtBis 
{
get; private set;
}
public string Beschaeftigtung 
{
get; private set;
}
public string AusbildungsVerhaeltnis 
{
get; private set;
}
public string Vorerkrankungen 
{
get; private set;
}
/// <summary>
/// Filled from VORBG1 (53 to 60) only in the non-"10" layout. Under "10" it stays null, as do the
/// other Vorerkrankung dates, the wage fields and the Tarif fields below.
/// </summary>
public string VorerkrankungBeginn1 
{
get; private set;
}
public string VorerkrankungEnde1 
{
get; private set;
}
public string VorerkrankungBeginn2 
{
get; private set;
}
public string VorerkrankungEnde2 
{
get; private set;
}
public string EntgeltMonatlich 
{
get; private set;
}
public string EntgeltStuendlich 
{
get; private set;
}
public string ArbeitszeitWoechentlich 
{
get; private set;
}
public string TarifVertragVom 
{
get; private set;
}
public string Tarifgemeinschaft 
{
get; private set;
}
public string TarifVertrag 
{
get; private set;
}
public string VerguetungsGruppe 
{
get; private set;
}
public string VwlTarif 
{
get; private set;
}
public string EinmahlZahlungTarif 
{
get; private set;
}
public string WeitergezVwl 
{
get; private set;
}
public string WeitergezBrutto 
{
get; private set;
}
public string WeitergezNetto 
{
get; private set;
}
public string VerzichtBeitragsfreiheit 
{
get; private set;
}
/// <summary>
/// Filled only in the non-"10" layout (AEGL, position 194).
/// </summary>
public string EntgeltGleitzone 
{
get; private set;
}
public string VerzichtBeitragsmind 
{
get; private set;
}
public string Rechtskreis 
{
get; private set;
}
public string EntgeltEntsprichtTarif 
{
get; private set;
}
/// <summary>
/// Filled only when dslwVersion is null or not one of "07", "08", "09" or "10", from IKUV at 198 to
/// 212.
/// </summary>
public string IkTraeger 
{
get; private set;
}
/// <summary>
/// This property and the two after it are filled only under version "10", at positions 53 to 74.
/// </summary>
public string VwlWaehrendTeilhabe 
{
get; private set;
}
public string BruttoWaehrendTeilhabe 
{
get; private set;
}
public string NettoWaehrendTeilhabe 
{
get; private set;
}
/// <summary>
/// Filled only under version "10" (AEUEBERGANGSB, position 76).
/// </summary>
public string ArbeitsentgeltUebergangsbereich 
{
get; private set;
}
public DBLT(string zeile, int offset,  string dslwVersion )
{ SteinTyp = BauSteinTyp.DBLT;
if (string.IsNullOrEmpty(zeile))
{
throw new ArgumentException("Der Puffer für den " + "\""+this.GetSteinTyp(SteinTyp)+"\""+ @" darf nicht leer sein!");
}

this.OffSet = offset;

this.MaxAnzahl = 1;
this.Anzahl = 1;

this.Zeile = zeile;
// Fields are added in record order. The order matters twice: the check on the last entry compares
// its end position, and the setter loop runs in this order with KE first.
CFeld cfHelper = new CFeld(this.Zeile, this.OffSet);
if (dslwVersion != null && dslwVersion == "10")
{
// Feld positions are inclusive, so the length is end minus start plus one; for example, BV-ALS
// from 21 to 50 gives 30. The shared setter SetVerzichtBeitragsfreiheit reads
// "MM-VERZICHTBEITRAGSFRE" here and "MMVB" in the other layout, because each setter receives the
// field name.
cfHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung)));
cfHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BV-SEIT", new CFeld.Feld.SetValue(SetBeschaeftigtVon)));
cfHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BV-BIS", new CFeld.Feld.SetValue(SetBeschaeftigtBis)));
cfHelper.Add(new CFeld.Feld(21, 50, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BV-ALS", new CFeld.Feld.SetValue(SetBeschaeftigtung)));
cfHelper.Add(new CFeld.Feld(51, 51, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AUSBVERH", new CFeld.Feld.SetValue(SetAusbildungsVerhaeltnis)));
// In this layout VORER is only conditionally required, while the other layout marks it as
// required. Positions 53 onward hold different data than in the other layout.
cfHelper.Add(new CFeld.Feld(52, 52, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VORER", new CFeld.Feld.SetValue(SetVorerkrankungen)));
cfHelper.Add(new CFeld.Feld(53, 58, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VWL",new CFeld.Feld.SetValue(SetVwlWaehrendTeilhabe)));
cfHelper.Add(new CFeld.Feld(59, 66, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRUTTO-SB",new CFeld.Feld.SetValue(SetBruttoWaehrendTeilhabe)));
cfHelper.Add(new CFeld.Feld(67, 74, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-SB",new CFeld.Feld.SetValue(SetNettoWaehrendTeilhabe)));
cfHelper.Add(new CFeld.Feld(75, 75, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MM-VERZICHTBEITRAGSFRE", new CFeld.Feld.SetValue(SetVerzichtBeitragsfreiheit)));
cfHelper.Add(new CFeld.Feld(76, 76, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AEUEBERGANGSB", new CFeld.Feld.SetValue(SetArbeitsentgeltUebergangsbereich)));
cfHelper.Add(new CFeld.Feld(77, 77, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RECHTSKREIS", new CFeld.Feld.SetValue(SetRechtskreis)));

} else
{
// Layout for every version other than "10", including null: 27 fields from KE up to AETB, which
// ends at 197.
cfHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung)));
cfHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BV-SEIT", new CFeld.Feld.SetValue(SetBeschaeftigtVon)));
cfHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BV-BIS", new CFeld.Feld.SetValue(SetBeschaeftigtBis)));
cfHelper.Add(new CFeld.Feld(21, 50, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BV-ALS", new CFeld.Feld.SetValue(SetBeschaeftigtung)));
cfHelper.Add(new CFeld.Feld(51, 51, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AUSBVERH", new CFeld.Feld.SetValue(SetAusbildungsVerhaeltnis)));
cfHelper.Add(new CFeld.Feld(52, 52, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VORER", new CFeld.Feld.SetValue(SetVorerkrankungen)));
cfHelper.Add(new CFeld.Feld(53, 60, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VORBG1", new CFeld.Feld.SetValue(SetVorerkrankungBeginn1)));
cfHelper.Add(new CFeld.Feld(61, 68, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VOREN1", new CFeld.Feld.SetValue(SetVorerkrankungEnde1)));
cfHelper.Add(new CFeld.Feld(69, 76, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VORBG2", new CFeld.Feld.SetValue(SetVorerkrankungBeginn2)));
cfHelper.Add(new CFeld.Feld(77, 84, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VOREN2", new CFeld.Feld.SetValue(SetVorerkrankungEnde2)));
cfHelper.Add(new CFeld.Feld(85, 92, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AEMO", new CFeld.Feld.SetValue(SetEntgeltMonatlich)));
cfHelper.Add(new CFeld.Feld(93, 100, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AWST", new CFeld.Feld.SetValue(SetEntgeltStuendlich)));
cfHelper.Add(new CFeld.Feld(101, 105, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "WOAZ", new CFeld.Feld.SetValue(SetArbeitszeitWoechentlich)));
cfHelper.Add(new CFeld.Feld(106, 113, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "TVVO", new CFeld.Feld.SetValue(SetTarifVertragVom)));
cfHelper.Add(new CFeld.Feld(114, 133, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "TGTV", new CFeld.Feld.SetValue(SetTarifgemeinschaft)));
cfHelper.Add(new CFeld.Feld(134, 134, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMTV", new CFeld.Feld.SetValue(SetTarifVertrag)));
cfHelper.Add(new CFeld.Feld(135, 154, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VEGR", new CFeld.Feld.SetValue(SetVerguetungsGruppe)));
cfHelper.Add(new CFeld.Feld(155, 162, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VWLMO", new CFeld.Feld.SetValue(SetVwlTarif)));
cfHelper.Add(new CFeld.Feld(163, 170, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZTA", new CFeld.Feld.SetValue(SetEinmahlZahlungTarif)));
cfHelper.Add(new CFeld.Feld(171, 176, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VWLLT", new CFeld.Feld.SetValue(SetWeitergezVwl)));
cfHelper.Add(new CFeld.Feld(177, 184, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BRSB", new CFeld.Feld.SetValue(SetWeitergezBrutto)));
cfHelper.Add(new CFeld.Feld(185, 192, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NESB", new CFeld.Feld.SetValue(SetWeitergezNetto)));
cfHelper.Add(new CFeld.Feld(193, 193, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMVB", new CFeld.Feld.SetValue(SetVerzichtBeitragsfreiheit)));
cfHelper.Add(new CFeld.Feld(194, 194, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AEGL", new CFeld.Feld.SetValue(SetEntgeltGleitzone)));
cfHelper.Add(new CFeld.Feld(195, 195, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MMBGL", new CFeld.Feld.SetValue(SetVerzichtBeitragsmind)));
cfHelper.Add(new CFeld.Feld(196, 196, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "REKR", new CFeld.Feld.SetValue(SetRechtskreis)));
cfHelper.Add(new CFeld.Feld(197, 197, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AETB", new CFeld.Feld.SetValue(SetEntgeltEntsprichtTarif)));

}

// Laenge must equal the end of the last registered field. Only the branches that end at 212 add
// IKUV, so for "07" to "09" the list still ends at AETB (197).
if (dslwVersion != null)
{
switch (dslwVersion)
{
case "10":
this.Laenge = 77;
break;
case "07":
case "08":
case "09":
this.Laenge = 197;
break;
default:
this.Laenge = 212;
// IKUV is appended after AETB so that it becomes the last field. Its range 198 to 212 spans 15
// characters and matches Laenge 212.
cfHelper.Add(new CFeld.Feld(198, 212, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", new CFeld.Feld.SetValue(SetIkTraeger)));
break;
}
}
else 
{
// A null version is handled like an unknown one: a 212-character layout with the IKUV field.
this.Laenge = 212;
cfHelper.Add(new CFeld.Feld(198, 212, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", new CFeld.Feld.SetValue(SetIkTraeger)));
}

// Only a minimum is enforced. A line longer than Laenge is accepted and the extra characters are
// never read, while a shorter one throws before any field is read.
if (this.Zeile.Length < this.Laenge )
{
throw new ArgumentException( string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",this.GetSteinTyp(this.SteinTyp),this.Laenge)  );
}

// This is a consistency check on the layout tables, not on the input. Traced per branch, it passes
// in each: "10" ends at RECHTSKREIS = 77, "07" to "09" end at AETB = 197, and the rest end at IKUV
// = 212. Adding a trailing field without adjusting Laenge would make it throw.
if (this.Laenge != cfHelper.Felder[cfHelper.Felder.Count - 1].StelleBis)
{
throw new ArgumentException("Die Länge des " + "\"" +this.GetSteinTyp(this.SteinTyp)+"\""+ @" ist falsch definiert");
}
// This must come before the loop, because every setter reads its value through CFeldHelper rather
// than through the local cfHelper.
this.CFeldHelper = cfHelper;
/* Es wird jedes definierte Feld der Zeile gesetzt */
foreach (CFeld.Feld m in cfHelper.Felder)
{
// Index 0 is passed because each field occurs once in this block.
m.Setter(m.Name, 0);
// Once KennungKorrekt reads false after a setter, the constructor returns. Properties whose
// setters have not run keep their default of null. Because KE is first, this check runs right
// after the Kennung is read.
if (!KennungKorrekt) return;
}

}
#region FelderSetzten
/// <summary>
/// Every setter in this region follows the same pattern: it looks up the field by the name and
/// index it was given and stores the string result. Because of that, it works for whichever layout
/// registered it.
/// </summary>
private void SetBeschaeftigtVon(string name, int index)
{
BeschaeftigtVon = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetBeschaeftigtBis(string name, int index)
{
BeschaeftigtBis = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetBeschaeftigtung(string name, int index)
{
Beschaeftigtung = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetAusbildungsVerhaeltnis(string name, int index)
{
AusbildungsVerhaeltnis = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetVorerkrankungen(string name, int index)
{
Vorerkrankungen = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetVorerkrankungBeginn1(string name, int index)
{
VorerkrankungBeginn1 = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetVorerkrankungEnde1(string name, int index)
{
VorerkrankungEnde1 = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetVorerkrankungBeginn2(string name, int index)
{
VorerkrankungBeginn2 = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetVorerkrankungEnde2(string name, int index)
{
VorerkrankungEnde2 = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetEntgeltMonatlich(string name, int index)
{
EntgeltMonatlich = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetEntgeltStuendlich(string name, int index)
{
EntgeltStuendlich = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetArbeitszeitWoechentlich(string name, int index)
{
ArbeitszeitWoechentlich = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetTarifVertragVom(string name, int index)
{
TarifVertragVom = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetTarifgemeinschaft(string name, int index)
{
Tarifgemeinschaft = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetTarifVertrag(string name, int index)
{
TarifVertrag = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetVerguetungsGruppe(string name, int index)
{
VerguetungsGruppe = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetVwlTarif(string name, int index)
{
VwlTarif = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetEinmahlZahlungTarif(string name, int index)
{
EinmahlZahlungTarif = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetWeitergezVwl(string name, int index)
{
WeitergezVwl = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetWeitergezBrutto(string name, int index)
{
WeitergezBrutto = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetWeitergezNetto(string name, int index)
{
WeitergezNetto = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetVerzichtBeitragsfreiheit(string name, int index)
{
VerzichtBeitragsfreiheit = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetArbeitsentgeltUebergangsbereich(string name, int index)
{
ArbeitsentgeltUebergangsbereich = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetEntgeltGleitzone(string name, int index)
{
EntgeltGleitzone = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetVerzichtBeitragsmind(string name, int index)
{
VerzichtBeitragsmind = this.CFeldHelper.GetFieldValueToString(name,index);
}
/// <summary>
/// Serves both RECHTSKREIS (position 77, version "10") and REKR (position 196, other versions).
/// </summary>
private void SetRechtskreis(string name, int index)
{
Rechtskreis = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetEntgeltEntsprichtTarif(string name, int index)
{
EntgeltEntsprichtTarif = this.CFeldHelper.GetFieldValueToString(name,index);
}
/// <summary>
/// Runs only when the IKUV field was registered, that is for a null version or a version outside
/// "07" to "10".
/// </summary>
private void SetIkTraeger(string name, int index)
{
IkTraeger = this.CFeldHelper.GetFieldValueToString(name,index);
}
/// <summary>
/// Registered only in the version "10" layout, under the name "VWL" (positions 53 to 58).
/// </summary>
private void SetVwlWaehrendTeilhabe(string name, int index)
{
VwlWaehrendTeilhabe = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetBruttoWaehrendTeilhabe(string name, int index)
{
BruttoWaehrendTeilhabe = this.CFeldHelper.GetFieldValueToString(name,index);
}
private void SetNettoWaehrendTeilhabe(string name, int index)
{
NettoWaehrendTeilhabe = this.CFeldHelper.GetFieldValueToString(name,index);
}
#endregion
}
}
