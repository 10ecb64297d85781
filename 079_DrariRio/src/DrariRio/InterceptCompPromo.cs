namespace DrariRio
{
    using System;
    using System.Collections.Generic;
    using AlohaFOHLib;
    using TelteBex;
    using AtgConnect;

    /// <summary>
    /// Interceptor for all the discounts but makes sure that if its a comp promo we pop up the loyalty prompt
    /// </summary>
    public class InterceptCompPromo : IInterceptCompPromo
    {
        private IList<CompType> CompData;

        private GetCompSerialNumberValid validScanCallback;

        private ILogWriter logWriter;

        /// <summary>
        /// Initializes a new instance of the InterceptCompPromo class.
        /// </summary>
        /// <param name="compData">
        /// compdata
        /// </param>
        /// <param name="promoData">
        /// promo data
        /// </param>
        /// <param name="debout">
        /// log writer
        /// </param>
        /// <param name="compCallback">
        /// Validate card scan asynchronous callback.
        /// </param>
        public InterceptCompPromo(IList<CompType> compData, IList<PromoType> promoData, ILogWriter debout, GetCompSerialNumberValid compCallback)
        {
            // promoData is accepted but not kept.
            this.CompData = compData;
            this.Logger = debout;
            this.validScanCallback = compCallback;
        }

        /// <summary>
        /// This is called by alohafoh for discounts that are added and will call the prompt to get the card number to hook up to the check
        /// </summary>
        /// <param name="typeOfDiscount">
        /// the discount type
        /// </param>
        /// <param name="ManagerId">
        /// the manager id
        /// </param>
        /// <param name="EmployeeId">
        /// the employee id
        /// </param>
        /// <param name="QueueId">
        /// The Queue Id.
        /// </param>
        /// <param name="TableId">
        /// the table id of the check
        /// </param>
        /// <param name="CheckId">
        /// The check id
        /// </param>
        /// <param name="DiscountDatabaseId">
        /// The Discount Database Id.
        /// </param>
        /// <returns>
        /// 1 if the discount should be added 0 if the discount should not be added
        /// </returns>
        public int InterceptDiscount(DISCOUNTTYPE typeOfDiscount, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int DiscountDatabaseId)
        {
            this.Logger.WriteFunctionStart("InterceptDiscount", typeOfDiscount, ManagerId, EmployeeId, QueueId, TableId, CheckId, DiscountDatabaseId);
            // The default is to allow the discount; only a matching card-validated comp can change
            // it.
            var returnvalue = 1;
            try
            {
                //// discount type 0 means any type of discount
                if (typeOfDiscount == DISCOUNTTYPE.DISCOUNTTYPE_ANY)
                {
                    // Every comp with this id is checked, so if there are duplicates the last
                    // match decides the result.
                    foreach (var comp in this.CompData)
                    {
                        if (comp.Id == DiscountDatabaseId)
                        {
                            // A card scan is asked for only when the comp is validated through
                            // loyalty and has a card prefix.
                            if (comp.ValidateThroughEfrequency)
                            {
                                if (!string.IsNullOrEmpty(comp.CardPrefix))
                                {
                                    returnvalue = this.validScanCallback(comp);
                                } 
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logger.WriteException("InterceptDiscount", ex);
                // On any error the discount is allowed, so a loyalty failure does not block the
                // sale.
                returnvalue = 1;
            }

            // The result is logged and returned as 1 to add the discount or 0 to block it.
            return this.Logger.WriteFunctionReturning<int>("InterceptDiscount", returnvalue);
        }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        private ILogWriter Logger
        {
            get { return this.logWriter; }
            set { this.logWriter = value; }
        }
    }    
}
