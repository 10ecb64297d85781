/*
 * Serializable record of one card transaction: its card, identifier, type, optional promotion
 * code, points, money amount and timestamp. Several of these make up one post request.
 */
using System;

namespace SyvaTix
{
    [Serializable]
    public class TeamCardTransaction
    {

        public string CardNumber { get; set; }

        public string TransactionId { get; set; }

        public ETeamCardTransactionType TransactionType { get; set; }

        public string PromotionCode { get; set; }

        public int TransactionPoints { get; set; }

        public double TransactionAmount { get; set; }

        public DateTime TransactionDateTime { get; set; }

        public TeamCardTransaction()
        {

        }
    }
}
