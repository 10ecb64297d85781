/*
 * Serializable batch of card transactions sent in one post, based on RequestBase.
 */
using System;
using BraviNor;

namespace SyvaTix
{
    [Serializable]
    public class TeamCardPostTransactionsRequest : RequestBase
    {
        public TeamCardTransaction[] TransactionArray { get; set; }

        public TeamCardPostTransactionsRequest()
        {
        }
    }

}
