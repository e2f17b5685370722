/*
 * Holds the state shared by fixed-width data blocks: the block type, the raw line, its length and
 * offset, and the counts. A derived block sets SteinTyp and replaces CFeldHelper with its own
 * field layout. It then calls SetKennung first, through that field's setter. SetKennung reads the
 * identifier and throws ArgumentException unless it matches the code that GetSteinTyp returns,
 * ignoring case.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
  /// <summary> Dieser Baustein enthält Basisinformationen für alle anderen Datenbausteine. </summary>
  public class BausteinGemeinsam
  {
    protected BauSteinTyp SteinTyp { get; set; }

    protected string Zeile { get; set; }

    public int Laenge { get; protected set; }

    internal int OffSet { get; set; }

    internal int MaxAnzahl { get; set; }

    public int Anzahl { get; protected set; }
    public bool KennungKorrekt { get; private set; }

    public enum BauSteinTyp
    {
      Ohne,
      DBAA,
      DBAB,
      DBAE,
      DBAG,
      DBAL,
      DBAN,
      DBAP,
      DBAU,
      DBAV,
      DBAW,
      DBAZ,
      DBBE,
      DBBF,
      DBBG,
      DBBT,
      DBBV,
      DBEE,
      DBEEDSLW,
      DBEN,
      DBEU,
      DBEZ,
      DBFE,
      DBFR,
      DBFZ,
      DBGA,
      DBGB,
      DBGZ,
      DBHA,
      DBHB,
      DBHE,
      DBHN,
      DBID,
      DBKA,
      DBKE,
      DBKS,
      DBKU,
      DBKV,
      DBKZ,
      DBLT,
      DBME,
      DBMI,
      DBMM,
      DBMS,
      DBMU,
      DBNA,
      DBNB,
      DBNE,
      DBPS,
      DBRA,
      DBRG,
      DBSA,
      DBSB,
      DBSE,
      DBSF,
      DBSO,
      DBSV,
      DBSVALG,
      DBTK,
      DBTN,
      DBUE,
      DBUN,
      DBUV,
      DBVO,
      DBVR,
      DBZA,
      DBZE,
      DBZK,
      DBZU
    }

    /// <summary>
    /// Placeholder over an empty buffer until a derived block assigns its layout; SetKennung reads
    /// through whichever helper is assigned at call time.
    /// </summary>
    internal CFeld CFeldHelper = new CFeld(string.Empty, 0);

    protected BausteinGemeinsam()
    {
      KennungKorrekt = true; // wird im SetKennung bei fehlerhafter Kennung auf false gesetzt
    }

    protected string GetSteinTyp(BauSteinTyp steinTyp)
    {
      // ReSharper disable once LoopCanBeConvertedToQuery
      foreach (var st in Enum.GetValues(typeof(BauSteinTyp)).Cast<BauSteinTyp>().Where(bauSteinTyp => bauSteinTyp == steinTyp))
      {
        // Only the first four letters of the name count, uppercased, so DBEEDSLW yields DBEE and
        // Ohne yields OHNE.
        return st.ToString().Substring(0, 4).ToUpper(CultureInfo.InvariantCulture);
      }

      // Reached only for a value outside the enum; the message is returned rather than thrown, so
      // a later comparison against it fails.
      return string.Format("Bausteintyp \"{0}\" ({1}) ist unbekannt!", steinTyp, Convert.ToInt32(steinTyp));
    }

    internal void SetKennung(string name, int index)
    {
      Kennung = CFeldHelper.GetFieldValueToString(name, index);

      // Case is ignored, so an identifier of dbid matches DBID.
      KennungKorrekt = string.Compare(Kennung, GetSteinTyp(SteinTyp), StringComparison.InvariantCultureIgnoreCase) == 0;

      if (!KennungKorrekt) throw new ArgumentException(string.Format("Die Kennung des Datenbausteins muss \"{0}\" und nicht \"{1}\" lauten!", GetSteinTyp(SteinTyp), string.IsNullOrEmpty(Kennung) ? "???" : Kennung));
    }

    public string Kennung { get; private set; }
  }
}
