using System;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.Dtos
{
    /// <summary>
    ///   An annotation that just prints to the log its message and is considered like a step in an execution
    /// </summary>
    [Serializable]
    [SerializedWithKey(TypeCodes.Annotation)]
    public class AnnotationDto : StepDto
    {
        /// <summary>
        ///   Gets or sets the Summary element.
        /// </summary>
        [SerializedWithKey(11)]
        public string Summary { get; set; }

        /// <summary>
        ///   Gets or sets the ExpectedResults element.
        /// </summary>
        [SerializedWithKey(12)]
        public string ExpectedResults { get; set; }

        /// <summary>
        ///   Whether or not human intervention is needed to get past this annotation.  When true, an off duty modal will be shown to the user and will ask the user to intervene and click OK.
        /// </summary>
        [SerializedWithKey(13)]
        public bool ActionNeeded { get; set; }

        /// <summary>
        ///   Same as the debug log info about the annotation
        /// </summary>
        public override string EntityDescription
        {
            // The indexes are reordered so the step prefix ({2}) comes first, e.g. "Step #3:
            // Summary: A, Expected Results: B".
            get { return string.Format("{2}Summary: {0}, Expected Results: {1}", Summary, ExpectedResults, StepInformation()); }
        }

        /// <summary>
        /// Clones this object into a new object with the same properties as this one
        /// </summary>
        public override DataTransferObject Clone()
        {
            // ActionNeeded is copied so the cloned step still asks for human intervention.
            AnnotationDto clonedDto = new AnnotationDto
                                      {
                                          Summary = Summary,
                                          ExpectedResults = ExpectedResults,
                                          ActionNeeded = ActionNeeded,
                                      };
            // This copies the base step fields. Without it, the clone's step number and enabled
            // state would be lost.
            Clone(clonedDto);
            return clonedDto;
        }
    }
}
