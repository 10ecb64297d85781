/*
 * Removes a loyalty card from a given check. It closes whatever form the view controller is
 * showing and deletes the check's HRLNumber attribute; any exception is logged and not passed on.
 */
using System;
using TelteBex;
using AtgIxdavelRewardsLoyaltyClient.Controllers;
using RalreTia;

namespace AtgIxdavelRewardsLoyaltyClient.Activities
{
    public class UnassignmentActivity : ActivityBase
    {
        #region Fields

        private readonly int m_CheckId;

        #endregion

        #region Constructors

        public UnassignmentActivity(int checkId, PosController posController, LoyaltyController loyaltyController, ViewController viewController, IMagCardInterceptor cardInterceptor, IMagCardHelper cardValidator)
            : base(DeboutWriter.ProvideLogWriter("UnassignmentActivity", "WELVITRA.AtgIxdavelRewardsLoyaltyClient"), posController, loyaltyController, viewController, cardInterceptor, cardValidator)
        {
            m_CheckId = checkId;
        }

        #endregion

        #region Methods

        public override void Execute()
        {
            m_LogWriter.Write(nameof(Execute));

            try
            {
                // Closing first means a still-open assignment form can no longer be confirmed once
                // the attribute is gone.
                m_ViewController.CloseForm();
                m_PosController.DeleteCheckAttribute(m_CheckId, "HRLNumber");
            }
            catch (Exception ex)
            {
                m_LogWriter.WriteException(nameof(Execute), ex);
            }
        }

        #endregion
    }
}
