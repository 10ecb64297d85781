/*
 * Routes TeamCard loyalty events from the Aloha POS to command objects and keeps the TeamCard comp
 * consistent with the check. Each public entry point logs its name, then either builds one command
 * from the Commands namespace with the four shared collaborators and calls Execute, or inspects
 * the check itself. Exceptions are logged and swallowed, so no failure reaches the caller. The
 * comp-checking paths read the TeamCard comp and open item ids from settings on each call. When
 * they delete the comp, they refresh the check display and show a message box whose closing starts
 * a redemption.
 */
using System;
using System.Windows.Forms;
using System.Linq;

using TelteBex;
using AtgConnect;
using RalreTia;
using AlohaFOHLib;
using TaldeTra.Commands;

namespace TaldeTra
{
    public class AlohaActivityController
    {
        /// <summary>
        /// These four references are handed unchanged to every command this controller builds, so
        /// all commands work against the same instances.
        /// </summary>
        private readonly Pos.AlohaPosClient m_AlohaPosClient;
        private readonly TeamCardLoyaltyController m_LoyaltyController;
        private readonly AlohaViewsController m_ViewsController;
        private readonly AlohaPrintingController m_PrintingController;

        public AlohaActivityController(Pos.AlohaPosClient alohaPosClient, TeamCardLoyaltyController loyaltyController, 
            AlohaViewsController viewsController, AlohaPrintingController printingController)
        {
            Debout.Log.Write("AlohaActivityController: Initializing");

            m_AlohaPosClient = alohaPosClient;
            m_LoyaltyController = loyaltyController;
            m_ViewsController = viewsController;
            m_PrintingController = printingController;
        }

        /// <summary>
        /// Takes no check id, so the assignment command gets only the shared collaborators; any
        /// error is logged.
        /// </summary>
        public void AssignMember()
        {
            Debout.Log.Write("AlohaActivityController: AssignMember");

            try
            {
                var memberAssignment = new AlohaActivityMemberAssignment(m_AlohaPosClient, m_LoyaltyController, 
                    m_ViewsController, m_PrintingController);
                memberAssignment.Execute();
            }
            catch(Exception ex)
            {
                Debout.Log.WriteException("AlohaActivityController: AssignMember", ex);
            }
        }

        /// <summary>
        /// Handles items leaving check checkId using the POS local state item list. If any entry
        /// there carries the TeamCard open item id, the member is unassigned. Otherwise, if the
        /// TeamCard comp remains and any of its EntryIds matches an EntryId in that list, the comp
        /// is removed. Example: comp entries {4, 9} and item entries {9} match on 9, so the comp is
        /// deleted; item entries {2} match nothing and the comp stays.
        /// </summary>
        public void HandleDeleteItems(int checkId)
        {
            Debout.Log.Write("AlohaActivityController: HandleDeleteItems");

            try
            {
                var checkItemInfo = m_AlohaPosClient.GetCurrentLocalStateItemInfo();

                var teamCardOpenItemId = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard")
                    .GetIntValue("OpenItemId");

                // Check if the item that was deleted was the team card open item
                if (checkItemInfo.Any(item => item.ItemId == teamCardOpenItemId))
                {
                    var memberUnassignment = new AlohaActivityMemberUnassignment(checkId, m_AlohaPosClient, m_LoyaltyController, m_ViewsController, m_PrintingController);
                    memberUnassignment.Execute();
                }
                else // else if the comp is still there but its dependency for an entry was deleted
                {
                    var teamCardCompId = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetIntValue("CompId");

                    // SingleOrDefault yields null when the check has no TeamCard comp, and throws
                    // when it has more than one. That throw lands in the catch below and nothing
                    // is deleted.
                    var teamCardComp = m_AlohaPosClient.GetCheckComps(checkId)
                        .SingleOrDefault(c => c.CompType.Id == teamCardCompId);

                    if (teamCardComp != null)
                    {
                        var compActivatingEntryIds = teamCardComp.EntryIds;

                        if (compActivatingEntryIds.Any(entryId => checkItemInfo.Any(i => i.EntryId == entryId)))
                        {
                            // Delete comp
                            m_AlohaPosClient.DeleteCheckComp(checkId, teamCardComp);
                            m_AlohaPosClient.RefreshCheckDisplay(checkId);

                            // The redemption is placed in the FormClosed handler, so it starts
                            // only after this notice is closed.
                            var compRemovedMessageBox = m_ViewsController.CreateMessageBox(
                                "TeamCard comp was deleted because of modifications of its dependencies.");
                            compRemovedMessageBox.FormClosed +=
                                (sender, args) =>
                                {
                                    Redeem();
                                };
                            compRemovedMessageBox.Show();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debout.Log.WriteException("AlohaActivityController: HandleDeleteItems", ex);
            }
        }

        /// <summary>
        /// Applying and deleting a comp share the one check in HandleModifyComp; each wrapper adds
        /// only its own log entry and a catch, so failures are logged under the caller's name.
        /// </summary>
        public void HandleApplyComp(int checkId, int compId)
        {
            Debout.Log.Write("AlohaActivityController: HandleApplyComp");

            try
            {
                HandleModifyComp(checkId, compId);
            }
            catch (Exception ex)
            {
                Debout.Log.WriteException("AlohaActivityController: HandleApplyComp", ex);
            }
        }

        public void HandleDeleteComp(int checkId, int compId)
        {
            Debout.Log.Write("AlohaActivityController: HandleDeleteComp");
            try
            {
                HandleModifyComp(checkId, compId);
            }
            catch (Exception ex)
            {
                Debout.Log.WriteException("AlohaActivityController: HandleDeleteComp", ex);
            }
        }

        /// <summary>
        /// Removes the TeamCard comp when comp compId depends on the same entries. A comp counts as
        /// dependent if it has no EntryIds or shares any entry with the TeamCard comp. Example:
        /// TeamCard entries {3, 5}; a comp with {5} deletes it, {8} keeps it, and {} deletes it. It
        /// returns quietly if there is no TeamCard comp or no comp with compId. It has no catch, so
        /// exceptions go to the calling wrapper.
        /// </summary>
        private void HandleModifyComp(int checkId, int compId)
        {
            var teamCardCompId = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetIntValue("CompId");
            var teamCardComp = m_AlohaPosClient.GetCheckComps(checkId).SingleOrDefault(c => c.CompType.Id == teamCardCompId);

            if (teamCardComp != null)
            {
                var comp = m_AlohaPosClient.GetCheckComps(checkId).SingleOrDefault(c => c.Id == compId);

                // Excluding the TeamCard comp itself stops its own apply or delete event from
                // removing it.
                if (comp != null && comp.Id != teamCardComp.Id)
                {
                    //Check if there are any entry dependencies between TeamCard comp and the comp that was modified.
                    //If there is a dependency delete team card comp.
                    bool isTeamCardCompDependencyDeleted = !comp.EntryIds.Any() || comp.EntryIds.Any(entryId => teamCardComp.EntryIds.Contains(entryId));

                    if (isTeamCardCompDependencyDeleted)
                    {
                        m_AlohaPosClient.DeleteCheckComp(checkId, teamCardComp);
                        m_AlohaPosClient.RefreshCheckDisplay(checkId);

                        var compRemovedMessageBox = m_ViewsController.CreateMessageBox(
                            "TeamCard comp was deleted because of modifications of its dependencies.");
                        compRemovedMessageBox.FormClosed +=
                            (sender, args) =>
                            {
                                Redeem();
                            };
                        compRemovedMessageBox.Show();
                    }
                }
            }
        }

        public void HandleApplyPromo(int checkId, int promoId)
        {
            Debout.Log.Write("AlohaActivityController: HandleApplyPromo");
            try
            {
                HandleModifyPromo(checkId, promoId);
            }
            catch (Exception ex)
            {
                Debout.Log.WriteException("AlohaActivityController: HandleApplyPromo", ex);
            }
        }

        public void HandleDeletePromo(int checkId, int promoId)
        {
            Debout.Log.Write("AlohaActivityController: HandleDeletePromo");
            try
            {
                HandleModifyPromo(checkId, promoId);
            }
            catch (Exception ex)
            {
                Debout.Log.WriteException("AlohaActivityController: HandleDeletePromo", ex);
            }
        }

        /// <summary>
        /// Applies the same dependency rule as HandleModifyComp to a promotion looked up by
        /// promoId. No self-exclusion is needed because promotions come from a separate list. A
        /// promotion with no EntryIds, or one sharing any entry with the TeamCard comp, removes the
        /// comp.
        /// </summary>
        private void HandleModifyPromo(int checkId, int promoId)
        {
            var teamCardCompId = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetIntValue("CompId");
            var teamCardComp = m_AlohaPosClient.GetCheckComps(checkId).SingleOrDefault(c => c.CompType.Id == teamCardCompId);

            if (teamCardComp != null)
            {
                var promo = m_AlohaPosClient.GetCheckPromotions(checkId).SingleOrDefault(p => p.Id == promoId);

                if (promo != null)
                {
                    //Check if there are any entry dependencies between TeamCard comp and the promo that was modified.
                    //If there is a dependency delete team card comp.
                    bool isTeamCardCompDependencyDeleted = !promo.EntryIds.Any() || promo.EntryIds.Any(entryId => teamCardComp.EntryIds.Contains(entryId));

                    if (isTeamCardCompDependencyDeleted)
                    {
                        m_AlohaPosClient.DeleteCheckComp(checkId, teamCardComp);
                        m_AlohaPosClient.RefreshCheckDisplay(checkId);

                        var compRemovedMessageBox = m_ViewsController.CreateMessageBox(
                            "TeamCard comp was deleted because of modifications of its dependencies.");
                        compRemovedMessageBox.FormClosed +=
                            (sender, args) =>
                            {
                                Redeem();
                            };
                        compRemovedMessageBox.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Called directly and from the message-box close handlers above; each call builds a fresh
        /// AlohaActivityRedemption and logs any failure.
        /// </summary>
        public void Redeem()
        {
            Debout.Log.Write("AlohaActivityController: Redeem");

            try
            {
                var redemptionCommand = new AlohaActivityRedemption(m_AlohaPosClient, m_LoyaltyController, 
                    m_ViewsController, m_PrintingController);
                redemptionCommand.Execute();
            }
            catch(Exception ex)
            {
                Debout.Log.WriteException("AlohaActivityController: Redeem", ex);
            }
        }

        public void PostTransaction(int checkId)
        {
           Debout.Log.Write("AlohaActivityController: PostTransaction");

            try
            {
                var transactionPostCommand = new AlohaActivityTransactionPost(checkId, m_AlohaPosClient, m_LoyaltyController, 
                    m_ViewsController, m_PrintingController);
                transactionPostCommand.Execute();
            }
            catch (Exception ex)
            {
                Debout.Log.WriteException("AlohaActivityController: PostTransaction", ex);
            } 
        }

        /// <summary>
        /// AlohaActivityCheckRevision drops the TeamCard comp when the open item is gone from the
        /// check, and catches its own errors as well.
        /// </summary>
        public void ReviseCheck(int checkId)
        {
            Debout.Log.Write("AlohaActivityController: ReviseCheck");

            try
            {
                var checkReversionCommand = new AlohaActivityCheckRevision(checkId,
                    m_AlohaPosClient, m_LoyaltyController, m_ViewsController, m_PrintingController);
                checkReversionCommand.Execute();
            }
            catch (Exception ex)
            {
                Debout.Log.WriteException("AlohaActivityController: ReviseCheck", ex);
            }   
        }
    }
}
