/*
 * Track positions with Missing at zero, serialized under the TrackPosition type code.
 */
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.Com {
    [SerializedWithKey(TypeCodes.TrackPosition)]
    public enum TrackPosition {
        Missing = 0,
        First,
        Second
    }
}
