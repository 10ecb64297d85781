namespace DaltaDex
{
    /// <summary>
    /// Comp operations are keyed by card number. The store is never passed in, so
    /// GetDynamicCompConfigForStore relies on the implementation's own notion of the current store.
    /// </summary>
    public interface IDynamicCompInterface : SybeDorCommon.SybeDorServiceBase
    {
        /// <summary>
        /// Performs and returns the result of the processing for the specified dynamic comp request.
        /// </summary>
        /// <param name="cardNumber">The damn'ed card number.</param>
        /// <param name="activationId">The dynamic comp activation ID.</param>
        /// <param name="amountToAdd">The amount to add to current balance.</param>
        /// <returns>DynamicCompProcessResult structure.</returns>
        DynamicCompProcessResult ProcessDynamicCompRequest(string cardNumber, int activationId, double amountToAdd);

        /// <summary>
        /// Performs and returns the result of querying the current comp balance.
        /// </summary>
        /// <param name="cardNumber">The damn'ed card number.</param>
        /// <returns></returns>
        double GetDynamicCompBalanceRequest(string cardNumber);

        /// <summary>
        /// Retrieves the Dynamic Comp Configurations for the current store.
        /// </summary>
        /// <returns></returns>
        DynamicCompConfig[] GetDynamicCompConfigForStore();
    }
}
