/*
 * Builds a receipt message, choosing Quittung or QuittungResponse from isResponse and always
 * marking it as non-test data, and collects the response IDs it acknowledges.
 */
using System;
using System.Collections.Generic;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Functions;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class ExtraQuittung : ExtraData
    {
        public ExtraQuittung(KomServerType komServerType, string senderId, string receiverId, CharacterEncoding characterEncoding, bool useMtom, bool useStream, bool isResponse, ExtraProfilType extraProfil = ExtraProfilType.Standard)
            : base(komServerType, isResponse ? ExtraType.QuittungResponse : ExtraType.Quittung, false, senderId, receiverId, characterEncoding, useMtom, useStream, extraProfil)
        {
            this.ReceiptArguments = new List<string>();
        }

        public List<string> ReceiptArguments { get; internal set; }

        /// <summary>
        /// Adds one response ID. An empty ID, or one already present under exact case-sensitive
        /// comparison, throws ArgumentOutOfRangeException naming responseId.
        /// </summary>
        public void AddReceiptArgument(string responseId)
        {
            if (responseId.IsEmpty())
            {
                throw new ArgumentOutOfRangeException("responseId", "Die Response-ID darf nicht leer sein!");
            }
            if (ReceiptArgumentsX().Contains(responseId))
            {
                throw new ArgumentOutOfRangeException("responseId", "Die Response-ID " + responseId + " ist bereits in der Liste enthalten!");
            }
            this.ReceiptArguments.Add(responseId);
        }

        /// <summary>
        /// When ReceiptArguments is null, returns a new empty list that is not stored, so callers
        /// can enumerate without a null check.
        /// </summary>
        public List<string> ReceiptArgumentsX()
        {
            if (ReceiptArguments == null)
            {
                return new List<string>();
            }
            return this.ReceiptArguments;
        }
    }
}
