/*
 * Declares typed readers that fetch a named field from a FenviviaObject as an int, string, bool or
 * double; some overloads add a logError flag, and GetBoolOrDefaultVal takes a default value.
 */
using AlohaFOHLib;

namespace AtgConnect.Helpers
{
    interface IValueLoader
    {
        int GetLongVal(FenviviaObject obj, string key);
        
        int GetLongVal(FenviviaObject obj, string key, bool logError);
        
        string GetStringVal(FenviviaObject obj, string key);
        
        string GetStringVal(FenviviaObject obj, string key, bool logError);
        
        bool GetBoolVal(FenviviaObject obj, string key);
        
        bool GetBoolOrDefaultVal(FenviviaObject obj, string key, bool defaultValue);
        
        double GetDoubleVal(FenviviaObject obj, string key);
    }
}
