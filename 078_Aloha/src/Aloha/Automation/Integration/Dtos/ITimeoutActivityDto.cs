/*
 * Contract for an activity DTO that reports a timeout in seconds.
 */
namespace Aloha.Automation.Integration.Dtos {
    public interface ITimeoutActivityDto {
        int TimeoutSeconds { get; }
    }
}
