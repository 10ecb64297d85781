/*
 * Holds key names; TaxId is read from the ini settings when filling templates.
 */
namespace DrasaRix
{
    internal class MELLALINConstants
    {
        public const string StoreCode = "UP2MESTORECODE";
        public const string TaxId = "UP2METAXID";
    }
}
