using TelmeRix.Data;
using System.Collections.Generic;

namespace TelmeRix.Translator
{
    /// <summary>
    ///     This is some post-process functionality that manages/tweaks the
    ///     messages after an order event is logged by ATG.  It is more simple
    ///     to use this structure than to have to image these features into 
    ///     the ATG code.
    /// </summary>
    public interface ITranslatorPostProcess
    {
        /// <summary>
        ///     Processes the arguments.
        /// </summary>
        /// <param name="input">The input data.</param>
        /// <returns>The post-processed data.</returns>
        IList<DisplayBoardTranslator.MessageData> Process(IList<DisplayBoardTranslator.MessageData> input);
    }
}
