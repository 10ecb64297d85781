/*
 * Serializable result for a whole posted batch: one outcome, plus an optional error code and
 * description.
 */
using System;
using BraviNor;

namespace SyvaTix
{
    [Serializable]
    public class TeamCardPostTransactionsResponse : ResponseBase
    {
        public ETeamCardResult Result { get; set; }

        public int? ErrorCode { get; set; }

        public string ErrorDescription { get; set; }

        public TeamCardPostTransactionsResponse()
        {
        }
    }
}
