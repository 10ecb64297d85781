/*
 * Holds environment variable names as string constants in a nested EnvironmentVariables class.
 * Each constant's value equals its own identifier, so every caller reads and writes the same
 * spelling of a variable through one shared name.
 */
namespace Aloha.Automation.Integration
{
    public static class Constants
    {
        public static class EnvironmentVariables
        {
            public const string ALOHAKITCHENCONTROLLER = "ALOHAKITCHENCONTROLLER";
            public const string KITCHENFOLDER = "KITCHENFOLDER";
            public const string ALOHAKITCHENSHOWFRAME = "ALOHAKITCHENSHOWFRAME";
            public const string TERM = "TERM";
            public const string TERMSTR = "TERMSTR";
            public const string SHOWKITCHENENVIRONMENT = "SHOWKITCHENENVIRONMENT";
            public const string ATOSERVERDIR = "ATOSERVERDIR";

            public const string ALOHATAKEOUTXRES = "ALOHATAKEOUTXRES";
            public const string ALOHATAKEOUTYRES = "ALOHATAKEOUTYRES";

        }
    }
}
