/*
 * Plain settings holder for the debout level, custom debout names and an environment-override
 * flag, with no validation of any value.
 */
namespace TelteBex
{
    public class AtgDeboutConfig
    {
        private int level;
        private string[] customDebouts;
        private bool environmentOverride;

        public AtgDeboutConfig()
        {
            Level = 1;
            // Starts as null rather than empty, so readers must allow for null;
            // DeboutConfigFactory.CreateConfig sets an empty array instead.
            CustomDebouts = (string[])null;
            EnvironmentOverride = false;
        }

        public int Level
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
            }
        }

        public string[] CustomDebouts
        {
            get
            {
                return customDebouts;
            }
            set
            {
                customDebouts = value;
            }
        }

        public bool EnvironmentOverride
        {
            get
            {
                return environmentOverride;
            }
            set
            {
                environmentOverride = value;
            }
        }
    }
}
