/*
 * Row data for one file entry: a timestamp, the file name, its path and a separate date string.
 */
namespace SOLRATIA.dakota.DakotaGui.Models
{
    public class LoeschauftragListItemDto
    {
        public DateTime DatumUhrzeit { get; set; }
        public string Datei { get; set; } = string.Empty;
        public string DateiPfad { get; set; } = string.Empty;
        public string Datum { get; set; } = string.Empty;
    }
}
