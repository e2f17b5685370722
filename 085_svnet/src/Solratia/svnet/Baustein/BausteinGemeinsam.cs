using System;
using System.Globalization;
using System.Linq;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
  /// <summary>
  /// Base of all data blocks; it holds the buffer, the fixed length and the identifier check shared
  /// by every block.
  /// </summary>
  public class BausteinGemeinsam
  {
    #region Typdefinitionen
    /// <summary>
    /// Abbildung der möglichen Datenbausteine eines Datensatzes
    /// </summary>
    public enum BauSteinTyp
    {
      /// <summary>Ohne Baustein</summary>
      Ohne,

      DBAA,

      DBAB,

      DBAE,

      DBAG,

      DBAL,

      DBAM,

      DBAN,

      DBAP,

      DBAU,

      DBAV,

      DBAW,

      DBAZ,

      DBBE,

      DBBF,

      DBBG,

      DBBM,

      DBBT,

      DBBV,

      DBEE,

      DBEEDSLW,

      DBEN,

      DBEU,

      DBEZ,

      DBFE,

      DBFR,

      DBFU,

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

      DBMB,

      DBME,

      DBMI,

      DBMM,

      DBMS,

      DBMU,

      DBNA,

      DBNB,

      DBNE,

      DBPA,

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

      DBZU,

      UVGTST
    }


    #endregion Typdefinitionen
    /// <summary>
    /// Starts with an empty helper so SetKennung has an instance to call before a subclass assigns
    /// its own.
    /// </summary>
    internal CFeld CFeldHelper = new CFeld(string.Empty);

    protected BausteinGemeinsam()
    {
      // Stays true until SetKennung compares the identifier; a mismatch sets false and then
      // throws.
      KennungKorrekt = true;
    }

    protected BauSteinTyp SteinTyp { get; set; }

    protected string Zeile { get; set; }

    /// <summary>
    /// Länge des Bausteins (immer fest)
    /// </summary>
    public int Laenge { get; protected set; }

    /// <summary>
    /// Stelle im Satz/Puffer ab der ausgewertet wird (z. B. weil die Elemente bis zum Ende des Bausteins
    /// nicht in richtiger Folge stehen)
    /// </summary>
    internal int OffSet { get; set; }

    internal int MaxAnzahl { get; set; }

    /// <summary>
    /// Wie oft wurde der Datenbaustein im Satz "initialisiert"
    /// </summary>
    public int Anzahl { get; protected set; }

    protected string GetSteinTyp(BauSteinTyp steinTyp)
    {
      // At most one enum value matches, so the loop returns on its first pass or not at all.
      foreach (BauSteinTyp item in Enum.GetValues(typeof(BauSteinTyp)).Cast<BauSteinTyp>().Where(bauSteinTyp => steinTyp == bauSteinTyp).ToList())
      {
        // Only the first four letters form the identifier, so DBEEDSLW and DBSVALG map to DBEE and
        // DBSV; names shorter than four letters would throw here.
        return item.ToString().Substring(0, 4).ToUpper(CultureInfo.InvariantCulture);
      }

      // For an undefined enum value this message, not an identifier, is returned, so the
      // comparison in SetKennung fails.
      return string.Format("Bausteintyp \"{0}\" ({1}) ist unbekannt!", steinTyp, Convert.ToInt32(steinTyp));
    }

    /// <summary>
    /// Kennung der Bausteins
    /// </summary>
    public string Kennung { get; private set; }

    /// <summary>
    /// Ist der Datenbaustein korrekt?
    /// </summary>
    public bool KennungKorrekt { get; private set; }

    internal void SetKennung(string name, int index)
    {
      Kennung = CFeldHelper.GetFieldValueToString(name, index);

      // ReSharper disable StringLiteralTypo
      KennungKorrekt = String.Compare(Kennung, GetSteinTyp(SteinTyp), StringComparison.InvariantCultureIgnoreCase) == 0;

      // ReSharper restore StringLiteralTypo
      if (!KennungKorrekt)
      {
        // An empty or missing identifier is shown as "???" in the message.
        throw new ArgumentException("Die Kennung des Datenbausteins muss \"" + GetSteinTyp(SteinTyp) + "\" und nicht \"" + (string.IsNullOrEmpty(Kennung) ? "???" : Kennung) + "\" lauten!");
      }
    }
  }
}
