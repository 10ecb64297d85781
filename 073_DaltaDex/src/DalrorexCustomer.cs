/*
 * Serializable customer record holding contact details, a card and transaction number, and
 * balances in several buckets. GetBalance picks a bucket by a case-insensitive name. PrintDetails
 * renders the contact fields and balances as newline-separated text.
 */
using System;
using System.Text;

namespace DaltaDex
{
    [Serializable]
    public class DalrorexCustomer
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string TelNumber { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public String CardNumber { get; set; }
        public string TransactionNumber { get; set; }
        public Double CompBalance { get; set; }
        public Double VoucherSlip { get; set; }
        public Boolean VoucherSlipIsActive { get; set; }
        public Double Promo1Balance { get; set; }
        public Double Promo2Balance { get; set; }
        public int PointsBalance { get; set; }
        public int StubsBalance { get; set; }
        public Double ConversionRate { get; set; }
        public Double OpenAwardsBalance { get; set; }
        public override string ToString()
        {
            // Null name, city or state parts concatenate as empty text, so the punctuation
            // remains; for example, the result is ", (, )" when all four are null.
            return LastName + ", " + FirstName + " (" + City + ", " + State + ")";
        }
        public Double GetBalance(string bucketType)
        {
            // ToUpper makes the bucket match case-insensitive; a null bucketType throws here.
            bucketType = bucketType.ToUpper();

            // A name that matches none of the checks below falls through and returns 0.
            Double retAmount = 0;

            // The checks run independently, but the names are distinct, so at most one of them
            // matches.
            if (bucketType == "OPENAWARDS") { retAmount = OpenAwardsBalance; }
            if (bucketType == "COMP") { retAmount = CompBalance; }
            if (bucketType == "PROMO1") { retAmount = Promo1Balance; }
            if (bucketType == "PROMO2") { retAmount = Promo2Balance; }
            // Points are converted to a money value; for example, 250 points at a rate of 0.02
            // gives 5.0.
            if (bucketType == "POINTBALANCE") { retAmount = PointsBalance * ConversionRate; }
            if (bucketType == "STUBS") { retAmount = StubsBalance; }
            if (bucketType == "VOUCHERSLIP") { retAmount = VoucherSlip; }

            return retAmount;
        }
        //It prints the customer details and the balance of every bucket.
        public string PrintDetails()
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                // OpenAwardsBalance and ConversionRate are not printed, and POINTBALANCE shows the
                // raw point count rather than the converted value.
                sb.Append("Customer :\n").
                    Append("First Name :").Append(FirstName).Append("\n").
                    Append("Last Name :").Append(LastName).Append("\n").
                    Append("Tel Number :").Append(TelNumber).Append("\n").
                    Append("City :").Append(City).Append("\n").
                    Append("State :").Append(State).Append("\n").
                    Append("Balances :\n").
                    Append("COMP :").Append(Convert.ToString(CompBalance)).Append("\n").
                    Append("PROMO1 :").Append(Convert.ToString(Promo1Balance)).Append("\n").
                    Append("PROMO2 :").Append(Convert.ToString(Promo2Balance)).Append("\n").
                    Append("POINTBALANCE :").Append(Convert.ToString(PointsBalance)).Append("\n").
                    Append("STUBS :").Append(Convert.ToString(StubsBalance)).Append("\n").
                    Append("VOUCHERSLIP :").Append(Convert.ToString(VoucherSlip)).Append("\n").Append("\n");
                 
                return sb.ToString();
            }
            catch (Exception){}

               // Any exception while building the text yields a single space instead of
               // propagating.
               return " ";

        }
    }
}
