/*
 * Declares operations on one house account: its data and a search by account number.
 */
using TelteBex;

namespace AtgConnect
{
     public interface IHouseAccountOps  : IOpsBase
    {
         HouseAccount Data { get; }

         AtgResult SearchByAccountNumber(string accountNumber);
    }
}
