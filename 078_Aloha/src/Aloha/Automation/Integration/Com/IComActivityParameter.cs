/*
 * Contract for a named COM activity parameter whose value can be set.
 */
namespace Aloha.Automation.Integration.Com {
    public interface IComActivityParameter {
        string Name { get; }
        string Value { get; set; }
    }
}
