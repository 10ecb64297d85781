/*
 * Optional check and employee ids; null falls back to terminal's current.
 */
namespace Zallenix.Loyalty.TelteTor
{
    public interface IRequest
    {
        int? CheckId { get; }
        int? EmployeeId { get; }
    }
}
