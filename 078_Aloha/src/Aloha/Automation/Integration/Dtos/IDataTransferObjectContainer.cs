/*
 * Contract for an object that exposes its underlying data transfer object.
 */
namespace Aloha.Automation.Integration.Dtos {
    public interface IDataTransferObjectContainer {
        DataTransferObject UnderlyingDataTransferObject { get; }
    }
}
