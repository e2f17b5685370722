/*
 * Reports Xml as the configuration type of this IGetSetValue implementation.
 */
namespace SOLRATIA.dakota.Konfiguration
{
    public partial class GetSetValueXml : IGetSetValue
    {
        #region Public Properties

        public KonfigurationsTyp KonfigurationsTyp => KonfigurationsTyp.Xml;

        #endregion
    }
}
