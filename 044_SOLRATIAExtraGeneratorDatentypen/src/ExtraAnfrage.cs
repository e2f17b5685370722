/*
 * Builds a status query message, choosing Statusanfrage or StatusanfrageResponse from isResponse
 * and always marking it as non-test data. It starts with an empty argument list, zero maximum
 * packages and an empty maximum size.
 */
using System;
using System.Collections.Generic;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class ExtraAnfrage : ExtraData
    {
        public ExtraAnfrage(KomServerType komServerType, string senderId, string receiverId, CharacterEncoding characterEncoding, bool useMtom, bool useStream, bool isResponse, ExtraProfilType extraProfil = ExtraProfilType.Standard)
            : base(komServerType, isResponse ? ExtraType.StatusanfrageResponse : ExtraType.Statusanfrage, false, senderId, receiverId, characterEncoding, useMtom, useStream, extraProfil)
        {
            QueryArguments = new List<QueryArgument>();
            MaximumPackages = 0;
            MaximumSize = string.Empty;
        }

        public int MaximumPackages { get; set; }

        public string MaximumSize { get; set; }

        public List<QueryArgument> QueryArguments { get; internal set; }

        /// <summary>
        /// Stores a new QueryArgument with the procedure upper-cased (null stays null), so later
        /// changes to the caller's object do not reach the list.
        /// </summary>
        public void AddQueryArgument(QueryArgument queryArgument)
        {
            QueryArguments.Add(new QueryArgument {Procedure = queryArgument.Procedure?.ToUpper(), Receiver = queryArgument.Receiver});
        }

        /// <summary>
        /// When QueryArguments is null, returns a fresh empty list that is not stored, so items
        /// added to it are lost.
        /// </summary>
        public List<QueryArgument> QueryArgumentsX()
        {
            if (QueryArguments == null)
            {
                return new List<QueryArgument>();
            }
            return this.QueryArguments;
        }
    }
}
