using System;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.Dtos
{
    /// <summary>
    ///   A step whether it be the first step and the sencond step in a script that is calling another script.  In this case, this step will call the specified child script and then execute it based on what activities the child script contains
    /// </summary>
    [Serializable]
    [SerializedWithKey(TypeCodes.Script)]
    public class ScriptStepDto : StepDto
    {
        /// <summary>
        ///   The id of the child script that we are going to execute as a child
        /// </summary>
        [SerializedWithKey(11)]
        public long ScriptId { get; set; }

        /// <summary>
        /// The full name of the child script we we are going to execute as a child
        /// </summary>
        [SerializedWithKey(12)]
        public string ScriptName { get; set; }

        /// <summary>
        /// Describes the information about this script step for reporting purposes
        /// </summary>
        public override string EntityDescription
        {
            // The format indexes are out of order on purpose: {1} is the step prefix, so it comes
            // first, e.g. "Step #2: Script id: 15, Name: X".
            get { return string.Format("{1}Script id: {0}, Name: {2}", ScriptId, StepInformation(), ScriptName); }
        }

        /// <summary>
        /// Clones this object into a brand new instance of this class with the same exact information that is in this script step already
        /// </summary>
        public override DataTransferObject Clone()
        {
            // The initializer sets only the script fields. The base step fields are filled by the
            // Clone(StepDto) call that follows.
            ScriptStepDto clonedDto = new ScriptStepDto
                                      {
                                          ScriptId = ScriptId,
                                          ScriptName = ScriptName,
                                      };
            // Without this call the clone would lose IsEnabled (it would reset to true), the
            // breakpoint, the wait flag and the step number.
            Clone(clonedDto);
            return clonedDto;
        }
    }
}
