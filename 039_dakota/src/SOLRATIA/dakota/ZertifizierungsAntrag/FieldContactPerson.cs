/*
 * Identifies which contact person field failed a check; Unknown means none.
 */
namespace SOLRATIA.dakota.ZertifizierungsAntrag;

public enum FieldContactPerson
{
    Unknown,
    VornameAnsprechPartner,
    NachnameAnsprechPartner,
    EmailAdresse
}
