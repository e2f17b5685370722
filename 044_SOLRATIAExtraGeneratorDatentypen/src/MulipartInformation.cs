/*
 * Links a content ID to the MulipartFile it identifies.
 */
namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class MulipartInformation
    {
        public string ContentId { get; set; }

        public MulipartFile FileInformation { get; set; }
    }
}
