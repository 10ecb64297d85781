/*
 * Reads and writes string attributes on a check through SaveTrans/RestoreTrans. Per-entry keys are
 * a prefix plus the entry id: "MID" for the minor id and "WID" for the workflow id, so entry 17
 * uses "MID17" and "WID17". Two check-wide flags are stored as Boolean.TrueString. AlohaPOSHelper
 * reads the MID keys to tell service-added entries from others.
 */
using AlohaFOHLib;
using TelteBex;
using AtgConnect;
using AtgConnect.Helpers;
using Zallenix.Loyalty.TelteTor.Entities;
using System;
using System.Collections.Generic;

namespace Zallenix.Loyalty.TelteTor.Helpers
{
    public static class CheckAttrHelper
    {
        public const string MinorIdAttrPrefix = "MID";
        public const string WorkflowIdAttrPrefix = "WID";
        public const string RemoveFlagAttr = "REMMSG";
        public const string CloseCheckFlagAttr = "CLKCHECK";

        #region Public Methods
        /// <summary>
        /// Saves the check attributes of the request items
        /// </summary>
        public static void Store(ICheckOps checkOps, IList<AddEntryInfo> items, IList<AddEntryInfo> promos, IList<AddEntryInfo> comps, string actionCode)
        {
            // Each list may be null and is then skipped. An entry with no EntryId is stored under
            // entry 0, so several such entries overwrite one another.
            if (items != null)
            {
               foreach (AddEntryInfo item in items)
               {
                   CheckAttrHelper.StoreMinorId(checkOps, item.EntryId.GetValueOrDefault(), item.MinorId);
                   // Every entry in one call gets the same actionCode as its workflow id.
                   CheckAttrHelper.StoreWorkflowId(checkOps, item.EntryId.GetValueOrDefault(), actionCode);
               }
            }
            if (promos != null)
            {
                foreach (AddEntryInfo promo in promos)
                {
                    CheckAttrHelper.StoreMinorId(checkOps, promo.EntryId.GetValueOrDefault(), promo.MinorId);
                    CheckAttrHelper.StoreWorkflowId(checkOps, promo.EntryId.GetValueOrDefault(), actionCode);
                }
            }
            if (comps != null)
            {
                foreach (AddEntryInfo comp in comps)
                {
                    CheckAttrHelper.StoreMinorId(checkOps, comp.EntryId.GetValueOrDefault(), comp.MinorId);
                    CheckAttrHelper.StoreWorkflowId(checkOps, comp.EntryId.GetValueOrDefault(), actionCode);
                }
            }
        }

        private static void StoreMinorId(ICheckOps checkOps, int entId, string minorId)
        {
            checkOps.SaveTrans(string.Format("{0}{1}", CheckAttrHelper.MinorIdAttrPrefix, entId), minorId);
        }

        /// <summary>
        /// Takes the id as a string, but builds the key the same way as StoreMinorId, so "17" and
        /// 17 address the same attribute.
        /// </summary>
        public static string GetMinorId(ICheckOps checkOps, string entId)
        {
            String content = null;
            checkOps.RestoreTrans(string.Format("{0}{1}", CheckAttrHelper.MinorIdAttrPrefix, entId), out content);
            return content;
        }

        /// <summary>
        /// Empty or missing gives null. int.Parse uses the current culture and throws on
        /// non-numeric or out-of-range text.
        /// </summary>
        public static int? GetMinorIdAsInt(ICheckOps checkOps, string entId)
        {
            string minorIdString = GetMinorId(checkOps, entId);
            if (!string.IsNullOrEmpty(minorIdString))
            {
                return int.Parse(minorIdString);
            }
            return null;
        }

        private static void StoreWorkflowId(ICheckOps checkOps, int entId, string workflowId)
        {
            checkOps.SaveTrans(string.Format("{0}{1}", CheckAttrHelper.WorkflowIdAttrPrefix, entId), workflowId);
        }

        public static string GetWorkflowId(ICheckOps checkOps, int entId)
        {
            string workflowId;
            checkOps.RestoreTrans(string.Format("{0}{1}", CheckAttrHelper.WorkflowIdAttrPrefix, entId),out workflowId);
            return workflowId;
        }

        /// <summary>
        /// Only the exact text "True" counts; any other non-empty value reads as false.
        /// </summary>
        public static bool HasRemoveNotificationFlag(ICheckOps checkOps)
        {
            String content = null;
            checkOps.RestoreTrans(CheckAttrHelper.RemoveFlagAttr, out content);
            if (string.IsNullOrEmpty(content))
            {
                return false;
            }
            
            return content == Boolean.TrueString;
        }

        public static void SetRemoveNotificationFlag(ICheckOps checkOps)
        {
            checkOps.SaveTrans(CheckAttrHelper.RemoveFlagAttr, Boolean.TrueString);
        }

        /// <summary>
        /// Same exact-"True" rule as the remove flag, under its own key.
        /// </summary>
        public static bool HasCloseCheckNotificationFlag(ICheckOps checkOps)
        {
            String content = null;
            checkOps.RestoreTrans(CheckAttrHelper.CloseCheckFlagAttr, out content);
            if (string.IsNullOrEmpty(content))
            {
                return false;
            }

            return content == Boolean.TrueString;
        }

        public static void SetCloseCheckNotificationFlag(ICheckOps checkOps)
        {
            checkOps.SaveTrans(CheckAttrHelper.CloseCheckFlagAttr, Boolean.TrueString);
        }
        #endregion
    }
}
