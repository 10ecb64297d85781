/*
 * Base for the TeamCard activity commands. It holds the POS client, loyalty, view and printing
 * collaborators that each subclass uses, and each subclass supplies Execute.
 */
using System.Windows.Forms;

using TelteBex;
using AtgConnect;
using RalreTia;
using AlohaFOHLib;
using TaldeTra.Pos;

namespace TaldeTra.Commands
{
    public abstract class AlohaActivityCommand
    {
        protected readonly AlohaPosClient m_AlohaPosClient;
        protected readonly TeamCardLoyaltyController m_LoyaltyController;
        protected readonly AlohaViewsController m_ViewsController;
        protected readonly AlohaPrintingController m_PrintingController;

        public abstract void Execute();

        /// <summary>
        /// Protected, so only subclasses construct it; the four references are stored as given,
        /// with no null checks.
        /// </summary>
        protected AlohaActivityCommand(AlohaPosClient alohaPosClient, TeamCardLoyaltyController loyaltyController, AlohaViewsController viewsController, AlohaPrintingController printingController)
        {
            m_AlohaPosClient = alohaPosClient;
            m_LoyaltyController = loyaltyController;
            m_ViewsController = viewsController;
            m_PrintingController = printingController;
        }
    }
}
