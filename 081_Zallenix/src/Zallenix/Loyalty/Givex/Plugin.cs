namespace Zallenix.Loyalty.Givex
{
    using CheckOperations;
    using GivexLoyaltyClient;
    using SybeDorAlohaActivityReceiver;

    public class Plugin : SybeDorAlohaActivityPluginBase
    {
        private ICheckOperations checkOperations;

        public void Initialize(SybeDorAlohaActivityPluginHost pluginHost)
        {
            // LoyaltyModule.CreateModule may return null; every handler below checks for that, so
            // events are still subscribed and become no-ops when no module was created.
            this.checkOperations = LoyaltyModule.CreateModule();
            if (this.checkOperations != null)
            {
                this.checkOperations.Initialize();
            }
            // Handlers are subscribed here and never unsubscribed, because Shutdown is empty; the
            // host holds this plug-in alive through these delegates.
            pluginHost.CloseCheckEvent += this.OnCloseCheck;
            pluginHost.CustomActivity += this.OnCustomActivity;
            pluginHost.EndOfDayEvent += this.OnEndOfDay;
            pluginHost.LogInEvent += this.OnLogIn;
            pluginHost.LogOutEvent += this.OnLogOut;
            pluginHost.UpdateItemsEvent += this.OnUpdateItems;
            pluginHost.DeletePromoEvent += this.OnDeletePromo;
            pluginHost.PostDeleteItemsEvent += this.OnPostDeleteItems;
        }

        public void Startup(int sourceTermId, int mainWindowHandle)
        {
        }

        public void Shutdown(SybeDorAlohaActivityPluginHost pluginHost)
        {
        }

        private void OnCloseCheck(int termId, int employeeId, int queueId, int tableId, int checkId)
        {
            if (this.checkOperations != null)
            {
                // The terminal id is not forwarded; CloseCheck receives the employee, queue, table
                // and check ids, in that order.
                this.checkOperations.CloseCheck(new QuadTypes.IntQuad(employeeId, queueId, tableId, checkId));
            }
        }

        /// <summary>
        /// The terminal id is ignored; every custom activity is forwarded by its name.
        /// </summary>
        private void OnCustomActivity(int termId, string name)
        {
            if (this.checkOperations != null)
            {
                this.checkOperations.ProcessCustomActivity(name);
            }
        }

        private void OnEndOfDay(int termId, bool isMaster)
        {
            if (this.checkOperations != null)
            {
                // The master flag is logged before ProcessEndOfDay so the log shows which terminal
                // ran end of day even if ProcessEndOfDay throws.
                this.checkOperations.GetLogWriter().Write("EndOfDay: IsMaster={0}", new object[] { isMaster });
                this.checkOperations.ProcessEndOfDay(isMaster);
            }
        }

        private void OnLogIn(int termId, int employeeId, string name)
        {
            if (this.checkOperations != null)
            {
                // Log in and log out are keyed only by employee id; the terminal id and the name
                // are dropped.
                this.checkOperations.EmployeeLoggedIn(employeeId);
            }
        }

        private void OnLogOut(int termId, int employeeId, string name)
        {
            if (this.checkOperations != null)
            {
                this.checkOperations.EmployeeLoggedOut(employeeId);
            }
        }

        private void OnUpdateItems(int termId, int employeeId, int queueId, int tableId, int checkId)
        {
            if (this.checkOperations != null)
            {
                // The terminal id is dropped; the four ids are passed in the same order the host
                // supplies them.
                this.checkOperations.UpdateItems(new FourIntTypes.IntQuartet(employeeId, queueId, tableId, checkId));
            }
        }

        private void OnDeletePromo(int termId, int managerId, int employeeId, int queueId, int tableId, int checkId, int promotionId, int promoId)
        {
            if (this.checkOperations != null)
            {
                // Argument order inside the tuple must match the handler signature: manager,
                // employee, queue, table, check, promotion id, promo id.
                this.checkOperations.DeletePromo(new SevenIntTypes.SevenIntTuple(managerId, employeeId, queueId, tableId, checkId, promotionId, promoId));
            }
        }

        private void OnPostDeleteItems(int termId, int managerId, int employeeId, int queueId, int tableId, int checkId, int reasonId)
        {
            if (this.checkOperations != null)
            {
                // Same leading five fields as DeletePromo, with the reason id last instead of the
                // promotion ids.
                this.checkOperations.DeleteItems(new SixIntTypes.SixIntTuple(managerId, employeeId, queueId, tableId, checkId, reasonId));
            }
        }
    }
}
