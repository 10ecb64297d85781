/*
 * Serializable card check result with the outcome, holder name, points balance and optional error
 * details.
 */
using System;

namespace SyvaTix
{
    [Serializable]
    public class TeamCardCheckResponse
    {
        public ETeamCardResult Result { get; set; }

        public string CustomerName { get; set; }

        public int Balance { get; set; }

        /// <summary>
        /// Nullable, so an absent code can be told apart from Success, which is 0.
        /// </summary>
        public int? ErrorCode { get; set; }

        public string ErrorDescription { get; set; }

        public TeamCardCheckResponse()
        {
        }
    }
}
