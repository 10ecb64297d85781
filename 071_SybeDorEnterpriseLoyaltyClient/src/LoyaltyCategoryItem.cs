/*
 * An id-and-name item, listed as available or purchased in a bonus plan.
 */
namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyCategoryItem
    {
        public int ID;
        public string name;
    }
}
