using System.Collections.Generic;

namespace FeatureFlags
{
    /// <summary>
    /// Numbered switches that guard blocks of the UI kit: each guarded method holds its work in
    /// one branch and an empty branch (or an early return) in the other. The switches on are the
    /// ones whose guarded branch holds the work.
    /// </summary>
    public static class FeatureFlags
    {
        private static readonly HashSet<int> Enabled = new HashSet<int>
        {
            44, 48, 52,  // AtgFormBase: magcard worker init/close, dialog done
            360, 364,    // BaseForm: scale a control, check its scaled bounds
            0, 4,        // BradeRio Communicator: save routes, reroute
            224,         // RendaTro DelayedOrderSender: send the due mobile orders (204/208/216 stay off: their work is in the off branch)
            140,         // RalriNix AlohaConnector: entities ready-state change (144 stays off: PosLogger logs in the off branch)
            40, 176,     // IxtaRo: load a check's loyalty flags, write a failed queued action's .fai (168/172 stay off: their file names are in the off branch)
            244, 248, 260 // 059 JALLAREL: store and load a check's loyalty discounts, list them in the log (240/252 stay off: line pricing and result checks are in the off branch)
        };

        public static bool IsEnabled(int id)
        {
            return Enabled.Contains(id);
        }
    }
}
