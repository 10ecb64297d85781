/*
 * Removes a loyalty card assignment from one check, whose id is fixed when the command is built.
 * Execute closes any open plugin form, deletes the comp whose type matches the configured CompId
 * setting and refreshes the check display, then deletes the TC check attributes. These include the
 * four award and redeem totals that the redemption command writes. Any exception is logged and
 * ends the run, so a failure while removing the comp leaves every attribute in place.
 */
namespace TaldeTra.Commands {
    using System;
    using System.Linq;
    using TelteBex;
    using AtgConnect;
    using Pos;

    public class AlohaActivityMemberUnassignment : AlohaActivityCommand {
        private int m_CheckId;


        public AlohaActivityMemberUnassignment(int checkId, AlohaPosClient alohaPosClient, TeamCardLoyaltyController loyaltyController, AlohaViewsController viewsController, AlohaPrintingController printingController)
            : base(alohaPosClient, loyaltyController, viewsController, printingController) {

            m_CheckId = checkId;
        }

        //
        // Public Methods
        //

        public override void Execute() {
            Debout.Log.Write("AlohaActivityMemberUnassignment: Execute");

            try {
                // Close any open windows on display.
                m_ViewsController.CloseForm(); 

                int compId = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetIntValue("CompId");
                // SingleOrDefault yields null when no comp matches and throws when more than one
                // does; a throw goes straight to the catch below, before any attribute is deleted.
                CheckComp comp = m_AlohaPosClient.GetCheckComps(m_CheckId).SingleOrDefault(c => c.CompType.Id == compId);
                if (comp != null) {
                    m_AlohaPosClient.DeleteCheckComp(m_CheckId, comp, 0);
                    m_AlohaPosClient.RefreshCheckDisplay(m_CheckId);
                }

                // These deletions run whether or not a matching comp was found.
                m_AlohaPosClient.DeleteCheckAttribute(m_CheckId, "TCNumber");
                m_AlohaPosClient.DeleteCheckAttribute(m_CheckId, "TCCheck");
                m_AlohaPosClient.DeleteCheckAttribute(m_CheckId, "TCName");
                m_AlohaPosClient.DeleteCheckAttribute(m_CheckId, "TCBalance");
                m_AlohaPosClient.DeleteCheckAttribute(m_CheckId, "TCAPoints");
                m_AlohaPosClient.DeleteCheckAttribute(m_CheckId, "TCAAmount");
                m_AlohaPosClient.DeleteCheckAttribute(m_CheckId, "TCRPoints");
                m_AlohaPosClient.DeleteCheckAttribute(m_CheckId, "TCRAmount");
            } catch (Exception ex) {
                Debout.Log.WriteException("AlohaActivityMemberUnassignment: Execute", ex, "Execute", 51);
            }
        }
    }
}
