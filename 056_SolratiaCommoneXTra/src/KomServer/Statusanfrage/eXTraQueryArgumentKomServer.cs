namespace Solratia.Common.eXTra.KomServer.Statusanfrage
{
    using Solratia.Common.eXTra.Statusanfrage.Request;
    using System;

    /// <summary>
    /// Komserver-spezifische Erweiterungen eines QueryArguments
    /// </summary>
    [Serializable]
    public class eXTraQueryArgumentKomServer : eXTraQueryArgumentBase
    {
    }
}
