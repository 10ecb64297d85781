/*
 * Looks up POS entities in the collections that AlohaEntities and the Ops classes keep. Dictionary
 * look-ups all go through one private FindById, and the many named wrappers differ only in name.
 * Entry, payment and job look-ups scan a list with Utils.FindFirst and return the first match. Two
 * helpers do more: one gathers the buttons of a panel, and one picks the day part that is running
 * now from the local clock.
 */
using System;
using System.Collections.Generic;
using TelteBex;

namespace AtgConnect
{
    /// <summary>
    /// Look-ups in the entity lists that AlohaEntities and the Ops classes keep: each returns null when
    /// the list is null or holds nothing with that id.
    /// </summary>
    internal static class HelperFunctions
    {
        /// <summary>
        /// The id is a long so FindQuantityPricedItemById can pass one through. An id outside the
        /// int range returns null instead of being cast down: without the range test, 4294967297
        /// would cast to 1 and could find the entity with id 1.
        /// </summary>
        private static T FindById<T>(long id, IDictionary<int, T> list) where T : class
        {
            T found;
            if (list != null && id >= int.MinValue && id <= int.MaxValue && list.TryGetValue((int)id, out found))
            {
                return found;
            }
            return null;
        }

        /// <summary>
        /// Each wrapper passes its int id, widened to long, straight to FindById, so all of them
        /// return null for a null dictionary or an unknown id.
        /// </summary>
        public static T FindTerminalById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindTerminalOpsById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindEmployeeById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindJobcodeById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindMenuById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindSubMenuById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindModifierGroupById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindModifierCodeById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindItemById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindCategoryById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindDrawerById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindOrderModeById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindPettyCashById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindTenderById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindReasonsById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindCompTypeById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindPromoTypeById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindPackagePromoById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindAccessLevelById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindTableDefinitionById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindLaborCategoryById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindFenviviaButtonById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindFenviviaPanelById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindSmartPanelById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindPrinterById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindPeriodById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindQueueDefinitionById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindTenderGroupTendersById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindTaxById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindMultiCurrencyById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindQuantityPricedItemById<T>(long id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindQuickComboPromotion<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindScreen<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindHouseAccountById<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }
        public static T FindSurcharge<T>(int id, IDictionary<int, T> list) where T : class { return FindById(id, list); }

        public static Entry FindEntryById(int id, IList<Entry> entries)
        {
            // Linear scan; the first entry with the id wins if several share it.
            return entries == null ? null : Utils.FindFirst(entries, entry => entry.Id == id);
        }

        public static Payment FindPaymentById(int id, IList<Payment> payments)
        {
            return payments == null ? null : Utils.FindFirst(payments, payment => payment.Id == id);
        }

        public static EmployeeJob FindEmployeeJobByShiftJobcodeId(int jobcodeId, IList<EmployeeJob> jobs)
        {
            // Jobs with a null JobCode are skipped rather than dereferenced, so they never match
            // any jobcode id.
            return jobs == null ? null : Utils.FindFirst(jobs, job => job.JobCode != null && job.JobCode.Id == jobcodeId);
        }

        /// <summary>The buttons of one panel, or null when it has none.</summary>
        public static List<FenviviaButton> FindFenviviaButtonsByPanelId(int panelId, IDictionary<int, FenviviaButton> buttons)
        {
            var result = new List<FenviviaButton>();
            if (buttons != null)
            {
                foreach (FenviviaButton button in buttons.Values)
                {
                    if (button.PanelId == panelId)
                    {
                        result.Add(button);
                    }
                }
            }
            // An empty result becomes null, so callers test for null rather than for Count.
            return result.Count > 0 ? result : null;
        }

        /// <summary>
        /// The day part running now: the one that started last at or before the time of day. Before
        /// the first start of the day, the last day part of the day before is still running.
        /// </summary>
        public static Period FindCurrentPeriod(IDictionary<int, Period> periods)
        {
            if (periods == null || periods.Count == 0)
            {
                return null;
            }

            // Minutes since local midnight; for example 14:30 gives 870.
            int now = (int)DateTime.Now.TimeOfDay.TotalMinutes;
            Period current = null;
            Period latest = null;
            foreach (Period period in periods.Values)
            {
                // Start as minutes since midnight, the same scale as now; 06:00 gives 360.
                int start = period.StartHour * 60 + period.StartMinute;
                // latest tracks the highest start of all periods, whatever the time. The strict >
                // keeps the first period seen when two start at the same minute.
                if (latest == null || start > latest.StartHour * 60 + latest.StartMinute)
                {
                    latest = period;
                }
                // Example: periods start at 360, 660 and 1020. At now = 870, current ends as the
                // 660 period. At now = 300, nothing has started, current stays null, and the 1020
                // period from the day before is returned.
                if (start <= now && (current == null || start > current.StartHour * 60 + current.StartMinute))
                {
                    current = period;
                }
            }
            return current ?? latest;
        }
    }
}
