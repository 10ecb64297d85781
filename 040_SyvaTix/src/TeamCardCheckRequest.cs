/*
 * Serializable card check request that carries only the card number.
 */
using System;

namespace SyvaTix
{
    [Serializable]
    public class TeamCardCheckRequest
    {
        public string CardNumber { get; set; }

        public TeamCardCheckRequest()
        {
        }
    }
}
