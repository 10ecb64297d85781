// Stand-in for the POS front-of-house serialization object of AlohaFOHLib (AlohaDataFOH): a check
// with its payments (column set "Check[.payments]") as the bytes Aloha.CheckDto.Deserialize reads.
// Other objects and column sets are refused as not supported.
using System.Linq;
using Aloha;

namespace AlohaFOHLib
{
    public partial class AlohaDataFOHClass
    {
        public byte[] GetObjectById(string queryString, int Id)
        {
            FohState.Trace("GetObjectById", queryString, Id);
            if (queryString != "Check[.payments]")
                throw FohState.NotSupported("GetObjectById(" + queryString + ")");
            lock (FohState.Lock)
            {
                FohCheck check = FohState.Check(Id);
                // The stand-in takes a payment at once: each is complete and authorized (status 1).
                return CheckDto.SerializeToBytes(new CheckDto
                {
                    Id = (uint)check.Id,
                    Payments = check.Payments.Select(p => new PaymentDto { Id = (uint)p.Id, TenderId = (uint)p.TenderId, Amount = p.Amount, Tip = p.Tip, IsComplete = true, AuthorizationStatus = 1 }).ToList()
                });
            }
        }
    }
}
