using System;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.Dtos
{
    /// <summary>
    ///   Recorded when a product has been started.  Also used by the play controller to start the appropriate script using the start information.
    /// </summary>
    [Serializable]
    [SerializedWithKey(TypeCodes.ProductStartedActivityDto)]
    public class ProductStartedActivityDto : NonPlayingNonVerifyingActivityDto
    {
        /// <summary>
        ///   Whether this product is a Quick Service of Aloha.  When false, this is TableService Aloha.
        /// </summary>
        [SerializedWithKey(1)]
        public bool IsQuickService { get; set; }

        /// <summary>
        ///   The terminal number that this product is being run on
        /// </summary>
        [SerializedWithKey(2)]
        public int TerminalNumber { get; set; }

        /// <summary>
        ///   When the business day for this product is
        /// </summary>
        [SerializedWithKey(3)]
        public DateTime DayOfBusiness { get; set; }

        /// <summary>
        ///   The x resolution of the terminal running this product.  This is used by Automation to verify that the terminal conditions are the same for comparisons, since very few automated windows can work if the resolutions are different.
        /// </summary>
        [SerializedWithKey(4)]
        public int AlohaXRes { get; set; }

        /// <summary>
        ///   The y resolution of the terminal running this product.  This is used by Automation to verify that the terminal conditions are the same for comparisons, since very few automated windows can work if the resolutions are different
        /// </summary>
        [SerializedWithKey(5)]
        public int AlohaYRes { get; set; }

        /// <summary>
        ///   Whether or not the Aloha Cap Extension is registered.  By default, this is true, because QuickService Aloha will always have it registered
        /// </summary>
        [SerializedWithKey(6, DefaultValue = true)]
        public bool IsAlohaCapRegistered { get; set; }

        /// <summary>
        /// The product this activity originated from.  E.G. it could be QuickServiceAloha or QuickPickAnywhere
        /// </summary>
        [SerializedWithKey(7)]
        public Module OriginatingProduct { get; set; }

        /// <summary>
        ///   Returns the product that this activity originated from
        /// </summary>
        public override Module Product
        {
            // Product is taken from OriginatingProduct, so a default instance reports whatever the
            // Module default value is.
            get { return OriginatingProduct; }
        }

        /// <summary>
        /// Constructs a new ProductStartedActivityDto
        /// </summary>
        public ProductStartedActivityDto()
        {
            // This matches DefaultValue = true on key 6. A deserialized instance with no value for
            // that key and a freshly built one then agree.
            IsAlohaCapRegistered = true;
        }

        /// <summary>
        /// A description of what this activity is
        /// </summary>
        public override string EntityDescription
        {
            get
            {
                // The QuickService/TableService split applies only when Product is Module.Aloha.
                // Any other product prints its enum name and ignores IsQuickService.
                return string.Format("{0} launched on Terminal {1}. DOB: {2}, X-Resolution: {3}, Y-Resolution: {4}, AlohaCapIsRegistered: {5}",
                                     Product.Equals(Module.Aloha) ? (IsQuickService ? "QuickService" : "TableService") : Product.ToString(), TerminalNumber, DayOfBusiness,
                                     AlohaXRes, AlohaYRes, IsAlohaCapRegistered);
            }
        }

        /// <summary>
        /// Clones this dto into a new object
        /// </summary>
        /// <returns>Returns a new instance of the Dto with the same properties as this one</returns>
        public override DataTransferObject Clone()
        {
            // This copies all seven properties. It goes through the constructor, so
            // IsAlohaCapRegistered is set to true first and then overwritten with the copied
            // value.
            return new ProductStartedActivityDto
            {
                TerminalNumber = TerminalNumber,
                IsAlohaCapRegistered = IsAlohaCapRegistered,
                AlohaXRes = AlohaXRes,
                AlohaYRes = AlohaYRes,
                DayOfBusiness = DayOfBusiness,
                IsQuickService = IsQuickService,
                OriginatingProduct = OriginatingProduct
            };
        }
    }
}
