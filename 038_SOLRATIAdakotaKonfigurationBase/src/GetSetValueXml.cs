/*
 * Marks the XML value store as handling the Xml configuration type.
 */
namespace SOLRATIA.dakota.KonfigurationBase
{
    public partial class GetSetValueXml : IGetSetValue
    {
        #region Interface

        public KonfigurationsTyp KonfigurationsTyp => KonfigurationsTyp.Xml;

        #endregion
    }
}
