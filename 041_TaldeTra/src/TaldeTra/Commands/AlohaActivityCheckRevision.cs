/*
 * Removes the TeamCard comp from a check when the TeamCard open item is no longer among the
 * check's entries, then refreshes the check display. The check id is fixed at construction, so
 * Execute needs no further input. Any error, including more than one matching comp, is logged and
 * swallowed.
 */
using System;
using System.Linq;

using TelteBex;
using AtgConnect;
using TaldeTra.Commands;

namespace TaldeTra.Commands
{
    public class AlohaActivityCheckRevision : AlohaActivityCommand
    {
        private int m_CheckId;

        public AlohaActivityCheckRevision(int checkId, Pos.AlohaPosClient alohaPosClient, TeamCardLoyaltyController loyaltyController, 
            AlohaViewsController viewsController, AlohaPrintingController printingController) : base(alohaPosClient, loyaltyController, viewsController, printingController)
        {
            m_CheckId = checkId;
        }

        public override void Execute()
        {
            Debout.Log.Write("AlohaActivityCheckRevision: Execute");

            // Remove the comp since we don't want to print the teamcard discount on the check
            try
            {
                var compId = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetIntValue("CompId");
                // SingleOrDefault returns null when no comp matches, which ends Execute quietly,
                // and throws for two or more matches, which the catch logs.
                var comp = m_AlohaPosClient.GetCheckComps(m_CheckId).SingleOrDefault(c => c.CompType.Id == compId);

                if (comp != null)
                {
                    // Determine if this entry comp needs to be removed
                    var itemId = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetIntValue("OpenItemId");
                    var entries = m_AlohaPosClient.GetCheckEntries(m_CheckId);
                    // Entries with null Itemdata are skipped. The comp is kept while any entry
                    // still carries the open item id.
                    var teamCardItemExists = entries.Any(e => e.Itemdata != null && e.Itemdata.Id == itemId);
                    
                    if (!teamCardItemExists)
                    {
                        m_AlohaPosClient.DeleteCheckComp(m_CheckId, comp);

                        // We need to refresh the check display since the comp was removed
                        m_AlohaPosClient.RefreshCheckDisplay(m_CheckId);
                        Debout.Log.Write("AlohaActivityCheckRevision: TeamCardComp deleted");
                    }
                }
            }
            catch (Exception ex)
            {
                Debout.Log.WriteException("AlohaActivityCheckRevision: Execute", ex);
            }
        }
    }
}
