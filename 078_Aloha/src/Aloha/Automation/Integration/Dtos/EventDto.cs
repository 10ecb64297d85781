using System;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.Dtos
{
    /// <summary>
    ///   An event that has occurred somewhere.  Accompanied by where it occurred and when and the activity that occurred 
    /// </summary>
    [Serializable]
    [SerializedWithKey(TypeCodes.Event)]
    public class EventDto : StepDto
    {
        /// <summary>
        ///   Gets or sets the TerminalNumber element.
        /// </summary>
        [SerializedWithKey(5)]
        public int TerminalNumber { get; set; }

        /// <summary>
        ///   Gets or sets the OccurredOn element.
        /// </summary>
        [SerializedWithKey(3)]
        public DateTime OccurredOn { get; set; }

        /// <summary>
        ///   Gets or sets the RecordedActivity element.
        /// </summary>
        [SerializedWithKey(2)]
        public ActivityDto Activity { get; set; }

        /// <summary>
        ///   Returns this as an object and what occurred
        /// </summary>
        public override string EntityDescription
        {
            get
            {
                // This builds the same prefix as StepInformation(): step numbers of zero or less
                // give no prefix.
                string stepInfo = StepNumber > 0 ? string.Format("Step #{0}: ", StepNumber) : string.Empty;
                // Activity is formatted with its ToString. Only the time of day of OccurredOn is
                // shown; the date is left out.
                return string.Format("{3}{0} on #{1} at {2}.", Activity, TerminalNumber, OccurredOn.ToLongTimeString(), stepInfo);
            }
        }

        /// <summary>
        ///   Clone this object into another with the same properties as this, including a clone of the activity
        /// </summary>
        /// <returns>Returns the new object with the same properties as this</returns>
        public override DataTransferObject Clone()
        {
            // Activity must be non-null here, because Clone is called on it. If its clone is not
            // an ActivityDto, the as-cast leaves Activity null.
            EventDto clonedDto = new EventDto
                                 {
                                     Activity = Activity.Clone() as ActivityDto,
                                     OccurredOn = OccurredOn,
                                     TerminalNumber = TerminalNumber
                                 };
            // This copies the base step fields after the event-specific ones.
            Clone(clonedDto);
            return clonedDto;
        }
    }
}
