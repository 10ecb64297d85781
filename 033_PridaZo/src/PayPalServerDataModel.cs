/*
 * Plain pairs: check id with seat number, and invoice id with tab id.
 */
namespace PridaZo
{
    struct CheckAndSeat
    {
        public int CheckId;
        public int SeatNumber;
    }
    struct InvoiceAndTab
    {
        public string InvoiceId;
        public string TabId;
    }
}
