/*
 * Lists the modules that players and recorders report through their Product property. The enum is
 * serializable and tagged with a serialization key.
 */
using System;

namespace Aloha.Automation.Integration {
    [Serializable]
    [Aloha.Automation.Integration.Serialization.SerializedWithKey(Dtos.TypeCodes.Module)]
    public enum Module : int {
        Aloha,
        Kitchen,
        EDC,
        FPS,
        ConfigurationCenter,
        ATG,
        Autopilot,
        Takeout,
        SqlServer,
        Mobile,
        StoreActivityAnnotator,
        Posm,
        AlohaBackOfficeHub,
        LOYALTY,

    }
}
