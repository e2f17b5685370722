using System;


namespace SOLRATIA.dakota.DakotaGui
{
    public partial class DakotaGui : IDisposable
    {
    }
}
