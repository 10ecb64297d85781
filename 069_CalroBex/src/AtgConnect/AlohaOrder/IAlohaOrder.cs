using SybeDorCommon;

namespace AtgConnect.AlohaOrder
{
    /// <summary>
    /// This is the POS 10 third-party API interface definition
    /// </summary>
    public interface IAlohaOrder : SybeDorCommon.SybeDorServiceBase
    {
        // Allows you to enter orders via a third party source
        AtgResult Order(OrderArgs args);
    }
}
