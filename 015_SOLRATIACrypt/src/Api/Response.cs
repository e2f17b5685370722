/*
 * Result envelope that reports success unless set otherwise, with an optional error text and free
 * key-value extras.
 */
using System.Collections.Generic;

namespace SOLRATIA.Crypt.Api
{
    public class Response
    {
        public bool Success { get; set; } = true;

        public string Error { get; set; } = null;

        public Dictionary<string, string> AdditionalData { get; } = new Dictionary<string, string>();
    }
}
