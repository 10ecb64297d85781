/*
 * Routes non-Error messages through WriteCustom under the custom debout name given at
 * construction, while Error messages go to the inner writer's plain Write. The constructor logs
 * one Info line when that custom debout is off.
 */
using TelteBex;

namespace CustomDeboutWriters
{
    internal class CustomDeboutWriter : DeboutWriter
    {
        private string customDeboutName;
        private DeboutWriter innerWriter;

        internal CustomDeboutWriter(DeboutWriter writer, string name)
        {
            customDeboutName = name;
            innerWriter = writer;
            if (!writer.IsCustomDeboutOn(name))
            {
                writer.Write(LogSeverityLevel.Info, "Custom debout {0} is disabled.", new object[]
        {
          name
        });
            }
        }

        public override void Write(LogSeverityLevel level, string message)
        {
            if (level != LogSeverityLevel.Error)
                innerWriter.WriteCustom(customDeboutName, level, message);
            else
                innerWriter.Write(level, message);
        }
    }
}
