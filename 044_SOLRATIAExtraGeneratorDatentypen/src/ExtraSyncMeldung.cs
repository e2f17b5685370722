/*
 * A synchronous delivery message that forwards to ExtraMeldung with isSynchron and useMtom both
 * fixed to true, so callers cannot switch MTOM off.
 */
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class ExtraSyncMeldung : ExtraMeldung
    {
        public ExtraSyncMeldung(KomServerType komServerType, bool isTestData, string senderId, string receiverId, CharacterEncoding characterEncoding, bool useStream, bool isResponse, ExtraProfilType extraProfil = ExtraProfilType.Standard)
            : base(komServerType, true, isTestData, senderId, receiverId, characterEncoding, true, useStream, isResponse, extraProfil)
        {
        }
    }
}
