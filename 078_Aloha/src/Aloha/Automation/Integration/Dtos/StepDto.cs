using System;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.Dtos
{
    /// <summary>
    ///   A step in a script
    /// </summary>
    [Serializable]
    public abstract class StepDto : DataTransferObject
    {
        /// <summary>
        ///   Creates a new StepDto
        /// </summary>
        protected StepDto()
        {
            // This matches DefaultValue = true on key 6, so steps are enabled unless explicitly
            // disabled.
            IsEnabled = true;
        }

        /// <summary>
        ///   Whether to wait for a short bit before playing this step
        /// </summary>
        [SerializedWithKey(4)]
        public bool WaitAShortTimeBeforePlaying { get; set; }

        /// <summary>
        ///   Whether to break when we are about to play this step
        /// </summary>
        [SerializedWithKey(7)]
        public bool HasBreakpoint { get; set; }

        /// <summary>
        ///   Whether this step is enabled or not
        /// </summary>
        [SerializedWithKey(6, DefaultValue = true)]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// The number for this step so we know where we are in the script.
        /// </summary>
        [SerializedWithKey(9)]
        public  int StepNumber { get; set; }

        /// <summary>
        /// A string describing that this step is from script step #x
        /// </summary>
        protected string StepInformation()
        {
            // A StepNumber of zero or less means no step number is known and gives an empty
            // prefix. Step 4 gives "Step #4: ".
            string stepInfo = StepNumber > 0 ? string.Format("Step #{0}: ", StepNumber) : string.Empty;
            return stepInfo;
        }

        /// <summary>
        /// Clones base step information into the given step
        /// </summary>
        protected void Clone(StepDto otherDto)
        {
            // This copies only the base step fields. Subclasses copy their own fields and then
            // call this, as ScriptStepDto and AnnotationDto do.
            otherDto.WaitAShortTimeBeforePlaying = WaitAShortTimeBeforePlaying;
            otherDto.HasBreakpoint = HasBreakpoint;
            otherDto.IsEnabled = IsEnabled;
            otherDto.StepNumber = StepNumber;
        }
    }
}
