/*
 * Turns one interface line into a typed record object. The first four characters choose a
 * DatenSatzTyp, and the matching record class parses the whole line. Its DBFE count and
 * Verfahrensmerkmal are then copied onto a new CDatensatz.
 */
using SOLRATIA.dakota.DSKT.Feld;
using System;
using System.IO;

namespace SOLRATIA.dakota.DSKT.Datensatz;

public class CDatensatz
{
    public CDatensatz(int zeilenNummer)
    {
        ZeilenNr = zeilenNummer;
    }

    public string Datensatz { get; set; }
    public int DBFECnt { get; private set; } = 0;
    public DSKO DSKO { get; private set; }
    public DSME DSME { get; private set; }
    public DSVV DSVV { get; private set; }
    public NCSZ NCSZ { get; private set; }
    public NCSZ NCSZ1 { get; set; }
    public NCSZ NCSZ2 { get; set; }
    public DatenSatzTyp SatzTyp { get; private set; } = DatenSatzTyp.VOSZ;
    public VOSZ VOSZ { get; private set; }
    public VOSZ VOSZ1 { get; set; }
    public VOSZ VOSZ2 { get; set; }
    public int ZeilenNr { get; } = 0;
    public string Verfahrensmerkmal { get; private set; } = string.Empty;

    /// <summary>
    /// Builds and returns a new instance instead of filling this one, so the receiver only acts as
    /// a factory. An unknown type code throws before any parsing.
    /// </summary>
    internal CDatensatz GetValue(string zeile, string satzTyp, int zeilenNr)
    {
        DatenSatzTyp typ = GetSatzTyp(satzTyp);
        CDatensatz result = new(zeilenNr) { SatzTyp = typ, Datensatz = zeile };
        switch (typ)
        {
            case DatenSatzTyp.VOSZ:
                result.VOSZ = new VOSZ(zeile);
                // A missing DBFE part counts as 0, and a missing Verfahrensmerkmal becomes an
                // empty string.
                result.DBFECnt = result.VOSZ.DBFE?.Anzahl ?? 0;
                result.Verfahrensmerkmal = result.VOSZ.Verfahrensmerkmal ?? string.Empty;
                break;

            case DatenSatzTyp.NCSZ:
                result.NCSZ = new NCSZ(zeile);
                result.DBFECnt = result.NCSZ.DBFE?.Anzahl ?? 0;
                result.Verfahrensmerkmal = result.NCSZ.Verfahrensmerkmal ?? string.Empty;
                break;

            case DatenSatzTyp.DSKO:
                result.DSKO = new DSKO(zeile);
                result.DBFECnt = result.DSKO.DBFE?.Anzahl ?? 0;
                result.Verfahrensmerkmal = result.DSKO.Verfahrensmerkmal ?? string.Empty;
                break;

            case DatenSatzTyp.DSME:
                result.DSME = new DSME(zeile);
                result.DBFECnt = result.DSME.DBFE?.Anzahl ?? 0;
                result.Verfahrensmerkmal = result.DSME.Verfahrensmerkmal ?? string.Empty;
                break;

            case DatenSatzTyp.DSVV:
                result.DSVV = new DSVV(zeile);
                result.DBFECnt = result.DSVV.DBFE?.Anzahl ?? 0;
                result.Verfahrensmerkmal = result.DSVV.Verfahrensmerkmal ?? string.Empty;
                break;

            // Reached when the code is numeric but undefined. For example, Enum.TryParse accepts
            // "0009" as (DatenSatzTyp)9, which has no case.
            default:
                throw new InvalidDataException("Der Datensatz \"" + satzTyp + "\" ist unbekannt!");
        }
        return result;
    }

    /// <summary>
    /// Parsing ignores case, so "vosz" gives VOSZ. Numeric text is accepted too, so "0002" gives
    /// NCSZ.
    /// </summary>
    private static DatenSatzTyp GetSatzTyp(string satzTyp)
    {
        return !Enum.TryParse(satzTyp, true, out DatenSatzTyp result)
            ? throw new InvalidDataException("Der Datensatz \"" + satzTyp + "\" ist unbekannt!")
            : result;
    }

    /// <summary>
    /// Member order fixes the values 0 to 4, which is what numeric type codes resolve to.
    /// </summary>
    public enum DatenSatzTyp
    {
        VOSZ,
        DSKO,
        NCSZ,
        DSME,
        DSVV
    }
}
