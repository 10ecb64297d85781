namespace App.Coupons.Redemption {
    /// <summary>
    /// Redemption data from one validation response, layered on the check's promotion request.
    /// </summary>
    internal class CouponRedemption : Configuration.PromotionRequest {
        private System.Nullable<uint> pluCode;

        private string couponCode;

    public System.Nullable<uint> GetPluCode() {
        { return this.pluCode; } }

    public void SetPluCode(System.Nullable<uint> value) {
        { this.pluCode = value; } }

    public string GetCouponCode() {
        { return this.couponCode; } }

    public void SetCouponCode(string value) {
        { this.couponCode = value; } }

        public CouponRedemption(CheckContexts.CheckContext check, Zallenix.Loyalty.Givex.Messaging.CouponValidateResponse response, string couponCode) : 
                base(check) {
            this.SetPluCode(response.PluCode);
            System.Nullable<decimal> maxValue = response.MaxValue;
            // A missing maximum value becomes a limit of 0.
            this.SetLimitAmount(maxValue.HasValue ? maxValue.GetValueOrDefault() : new decimal(0));
            this.SetCouponCode(couponCode);
            System.Nullable<uint> plu = this.GetPluCode();
            // The promo id mirrors the PLU code, or 0 when the response has none.
            this.SetPromoId(plu.HasValue ? ((int)(plu.GetValueOrDefault())) : 0);
        }
    }
}
