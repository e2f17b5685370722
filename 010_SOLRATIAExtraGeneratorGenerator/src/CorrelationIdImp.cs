/*
 * Keeps one per-instance correlation id, seeded with a new GUID string, which callers can read or
 * replace.
 */
using System;

namespace SOLRATIA.ExtraGenerator.Generator
{
    public class CorrelationIdImp: ICorrelationIdProvider
    {
        private string CorrelationId = Guid.NewGuid().ToString();
        public string Get()
        {
            return CorrelationId;
        }
        public void Set(string correlationId)
        {
            // Blank input keeps the current id.
            if (!string.IsNullOrWhiteSpace(correlationId))
            {
                CorrelationId = correlationId;
            }
        }
    }
}
