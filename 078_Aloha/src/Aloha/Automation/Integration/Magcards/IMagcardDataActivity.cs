/*
 * Contract for an activity that carries magcard data as a MagcardDataDto.
 */
using Aloha.Automation.Integration.Dtos;

namespace Aloha.Automation.Integration.Magcards {
    public interface IMagcardDataActivity {
        MagcardDataDto MagcardData { get; }
    }
}
