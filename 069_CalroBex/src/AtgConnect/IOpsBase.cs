/*
 * Root interface for ops objects; each one exposes the string UUID that FindOps looks up.
 */
namespace AtgConnect
{
    public interface IOpsBase
    {
        string UUID { get; }
    }
}
