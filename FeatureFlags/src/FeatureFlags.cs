using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace FeatureFlags
{
    /// <summary>
    /// Numbered switches that guard blocks of the UI kit: each guarded method holds its work in
    /// one branch and an empty branch (or an early return) in the other. The switches on are the
    /// ones whose guarded branch holds the work. The numbers are counted per assembly (the same
    /// number guards different code in different parts), so the switches are kept per caller.
    /// </summary>
    public static class FeatureFlags
    {
        private static readonly Dictionary<string, HashSet<int>> Enabled = new Dictionary<string, HashSet<int>>
        {
            // AtgFormBase: magcard worker init/close, dialog done; BaseForm: scale a control, check its scaled bounds
            // (40, form position, holds its work in the off branch)
            { "RalreTia", new HashSet<int> { 44, 48, 52, 360, 364 } },
            { "BradeRio", new HashSet<int> { 0, 4 } },      // Communicator: save routes, reroute
            { "RendaTro", new HashSet<int> { 224 } },       // DelayedOrderSender: send the due mobile orders (204/208/216: work in the off branch)
            { "RalriNix", new HashSet<int> { 140 } },       // AlohaConnector: entities ready-state change (144: PosLogger logs in the off branch)
            { "IxtaRo", new HashSet<int> { 40, 176 } },     // load a check's loyalty flags, write a failed queued action's .fai (168/172: file names in the off branch)
            { "059_Zallenix", new HashSet<int> { 244, 248, 260 } }, // store and load a check's loyalty discounts, list them in the log (240/252: off branch)
            // BraviRel: the guards whose work is in the on branch (custom activity, dynamic comp, dialog done handlers, banners,
            // shutdown, gift card tender, coupon delete, discount removal, eFreq start, check sessions, member lookup)
            { "BraviRel", new HashSet<int> { 36, 40, 44, 48, 144, 148, 160, 204, 312, 324, 500, 504, 508, 628, 632 } },
        };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEnabled(int id)
        {
            HashSet<int> enabled;
            return Enabled.TryGetValue(Assembly.GetCallingAssembly().GetName().Name, out enabled) && enabled.Contains(id);
        }
    }
}
