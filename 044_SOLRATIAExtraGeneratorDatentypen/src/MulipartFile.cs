/*
 * Holds a file path together with a Stream, as stored in ExtraData.MtomFiles.
 */
using System.IO;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class MulipartFile
    {
        public string FilePath { get; set; }
        public Stream FileStream { get; set; }
    }
}
