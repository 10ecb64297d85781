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

        private void OnCloseCheck(int checkNumber, int empNum, int year, int month, int day)
        {
            if (this.checkOperations != null)
            {
                // The check number is not forwarded; CloseCheck receives only the employee number
                // and the date parts, in the order employee, year, month, day.
                this.checkOperations.CloseCheck(new QuadTypes.IntQuad(empNum, year, month, day));
            }
        }

        /// <summary>
        /// The activity code is ignored; every custom activity is forwarded as a status display of
        /// its data string.
        /// </summary>
        private void OnCustomActivity(int code, string etsPolarisData)
        {
            if (this.checkOperations != null)
            {
                this.checkOperations.ProcessCustomActivity(etsPolarisData);
            }
        }

        private void OnEndOfDay(int empNum, bool isMaster)
        {
            if (this.checkOperations != null)
            {
                // The master flag is logged before ProcessEndOfDay so the log shows which terminal
                // ran end of day even if ProcessEndOfDay throws.
                this.checkOperations.GetLogWriter().Write("EndOfDay: IsMaster={0}", new object[] { isMaster });
                this.checkOperations.ProcessEndOfDay(isMaster);
            }
        }

        private void OnLogIn(int code, int employeeNum, string extra)
        {
            if (this.checkOperations != null)
            {
                // Log in and log out are keyed only by employee number; the event code and extra
                // text are dropped.
                this.checkOperations.EmployeeLoggedIn(employeeNum);
            }
        }

        private void OnLogOut(int code, int employeeNum, string extra)
        {
            if (this.checkOperations != null)
            {
                this.checkOperations.EmployeeLoggedOut(employeeNum);
            }
        }

        private void OnUpdateItems(int code, int totalItems, int totalDeletedItems, int masterNumber, int totalMasterItems)
        {
            if (this.checkOperations != null)
            {
                // The event code is dropped; the four counts are passed in the same order the host
                // supplies them.
                this.checkOperations.UpdateItems(new FourIntTypes.IntQuartet(totalItems, totalDeletedItems, masterNumber, totalMasterItems));
            }
        }

        private void OnDeletePromo(int code, int checkNumber, int year, int month, int day, int lastFsTransNo, int numPromosAvail, int promoId)
        {
            if (this.checkOperations != null)
            {
                // Argument order inside the tuple must match the handler signature: check, year,
                // month, day, transaction number, promos available, promo id.
                this.checkOperations.DeletePromo(new SevenIntTypes.SevenIntTuple(checkNumber, year, month, day, lastFsTransNo, numPromosAvail, promoId));
            }
        }

        private void OnPostDeleteItems(int code, int checkNumber, int year, int month, int day, int lastFsTransNo, int numDeletedItems)
        {
            if (this.checkOperations != null)
            {
                // Same leading five fields as DeletePromo, with the deleted item count last
                // instead of promo values.
                this.checkOperations.DeleteItems(new SixIntTypes.SixIntTuple(checkNumber, year, month, day, lastFsTransNo, numDeletedItems));
            }
        }
    }
}
