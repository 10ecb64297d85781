/*
 * Hooks a point-of-sale host's promo and check events so that promotions needing barcode
 * validation are checked per terminal and removed when not approved. Initialize subscribes to host
 * and entity events and, once the entities are ready, logs in and clocks in a configured user.
 * Startup must run before any promo is validated, because it creates the presenter factory from
 * the main window's bounds unless one was injected. Controllers, one per terminal and all sharing
 * one processor, are built lazily on the first promo that needs validation. Promo deletions and
 * check closes are forwarded to the processor, except deletions this class makes itself, which a
 * shared flag suppresses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using TelteBex;
using AtgConnect;
using RenvaVia.Presenters;
using RenvaVia.Processor;
using SybeDorAlohaActivityReceiver;

namespace RenvaVia
{
    public class RenvaViaPlugin : SybeDorAlohaActivityPluginBase
    {
        private readonly ILogWriter _debout;
        private readonly IAlohaEntities _alohaEntities;
        private readonly AtgSettings _settings;
        private IRenvaViaPresenterFactory _presenterFactory;
        private readonly SybeDorDiscountProcessorFactory _processorFactory;
        private readonly SybeDorDiscountProcessor _processor;
        private readonly SybeDorInterceptCompPromo _interceptCompPromo;
        private SybeDorAlohaActivityPluginHost _pluginHost;
        /// <summary>
        /// Employee number read from the Kobie provider settings in Initialize. It is used to log
        /// in and clock in, and as the manager id when this class deletes a rejected promo.
        /// </summary>
        private int _zallenixUserNumber;
        private int _jobCodeNumber;

        /// <summary>
        /// Keyed by terminal id and filled once by LoadControllers, never cleared, so a terminal
        /// missing at load time has no entry.
        /// </summary>
        private readonly Dictionary<int, RenvaViaController> _controllers = new Dictionary<int, RenvaViaController>();
        /// <summary>
        /// True only while DeletePromo runs, so a DeletePromoEvent raised by that deletion is not
        /// forwarded to the processor.
        /// </summary>
        private bool _deletingOurInvalidPromo;

        /// <summary>
        /// Constructor for the host: with every dependency null, the other constructor builds each
        /// default itself.
        /// </summary>
        public RenvaViaPlugin() : this(null,null,null,null,null,null)
        {
        }

        public RenvaViaPlugin(ILogWriter debout , IAlohaEntities alohaEntities, AtgSettings settings, IRenvaViaPresenterFactory presenterFactory, SybeDorInterceptCompPromo interceptCompPromo, SybeDorDiscountProcessorFactory processorFactory)
        {
            // With no injected writer, one named for RenvaVia is created, and the prefix writer
            // then tags this class's entries.
            _debout = debout ?? DeboutWriter.ProvideLogWriter("RenvaVia", "DEBOUT.RenvaVia");
            _debout = _debout.ProvidePrefixWriter("RenvaViaPlugin");
            _debout.WriteFunctionStart("RenvaViaPlugin(ctor)", debout, alohaEntities, settings, presenterFactory, interceptCompPromo);
            _alohaEntities = alohaEntities ?? AlohaEntitiesFactory.GetAlohaEntities();
            _settings = settings ?? AtgSettings.Instance;
            _presenterFactory = presenterFactory;
            _processorFactory = processorFactory ?? new AtgDiscountProcessorFactory(_debout, _settings, _alohaEntities);
            // The processor is fetched once here and shared by every controller and event handler
            // for the plugin's lifetime.
            _processor = _processorFactory.GetCurrentProcessor();
            _interceptCompPromo = interceptCompPromo ?? new ZallenixInterceptCompPromo(_debout);
            _debout.WriteFunctionEnd("RenvaViaPlugin(ctor)");
        }

        public void Initialize(SybeDorAlohaActivityPluginHost activity)
        {     
            _debout.WriteFunctionStart("Initialize",activity);
            try
            {
                _pluginHost = activity;

                // Handlers are attached before the readiness check, so a ready-state change after
                // this point still triggers the user login.
                _alohaEntities.ReadyStateChanged += AlohaEntities_ReadyStateChanged;
                _pluginHost.CloseCheckEvent += _pluginHost_CloseCheckEvent;
                _pluginHost.DeletePromoEvent += _pluginHost_DeletePromoEvent;
                _pluginHost.ApplyPromoEvent += _pluginHost_ApplyPromoEvent;
                _debout.Write("ApplyPromoEvent attached");

                // When the entities are already ready, no change event will report it, so the
                // handler is called directly with a true state.
                if (_alohaEntities.IsReady)
                {
                    _debout.Write("AlohaEntities is ready");
                    AlohaEntities_ReadyStateChanged(new ReadyStateChangedArgs(true, String.Empty));
                }
                else
                {
                    _debout.Write("AlohaEntities is not ready");
                }

                // Both values must be positive. Otherwise only a warning is logged and no clock-in
                // happens here.
                _zallenixUserNumber = _settings.GetClientServiceProviderSetting("Kobie").GetIntValue("LoginEmployee");
                _jobCodeNumber = _settings.GetClientServiceProviderSetting("Kobie").GetIntValue("JobCode");

                if (_zallenixUserNumber <=0 || _jobCodeNumber <=0)
                {
                    _debout.Write(LogSeverityLevel.Warning,"ZALLENIX User/Job code Not configured.");
                }
                else if (_alohaEntities.IsReady)
                {
                    LoginZallenixUser();
                }
                
                _interceptCompPromo.InitializeCallback();
            }
            catch (Exception ex)
            {
                _debout.WriteException("Initialize", ex);
            }
            finally
            {
                _debout.WriteFunctionEnd("Initialize");
            }
        }

        private void LoginZallenixUser()
        {
            _debout.WriteFunctionStart("LoginZallenixUser");
            try
            {
                _debout.Write("Clocking in user "+_zallenixUserNumber+". Terminal "+_settings.TermNum);
                // Single throws, and the catch below logs it, if no terminal or more than one
                // matches the configured terminal number.
                var terminal = _alohaEntities.TerminalOps.Single(t => t.Id == _settings.TermNum);
                if (terminal != null)
                {
                    IEmployeeOps employeeOps;
                    // The terminal session lasts only long enough to clock the user in with the
                    // configured job code. It is then logged out whether or not employee ops came
                    // back.
                    terminal.LogIn(_zallenixUserNumber, out employeeOps);
                    if (employeeOps != null)
                    {
                        employeeOps.ClockIn(_jobCodeNumber);
                    }
                    terminal.LogOut();
                 }
            }
            catch (Exception ex)
            {
                _debout.WriteException("LoginZallenixUser",ex);
            }
            _debout.WriteFunctionEnd("LoginZallenixUser");
        }

        /// <summary>
        /// Runs as an async void event handler, so the host regains control at the first await.
        /// Exceptions are caught inside and only logged.
        /// </summary>
        private async void _pluginHost_ApplyPromoEvent(int termId, int managerId, int employeeId, int queueId, int tableId, int checkId, int promotionId,int promoId)
        {
            _debout.WriteFunctionStart("ApplyPromoEvent", termId, managerId, employeeId, queueId, tableId, checkId,promotionId, promoId);
            try
            {
                // Blocks on the processor's check with .Result instead of awaiting it. Promos
                // needing no validation are left untouched.
                if(_processor.ValidationRequired(DiscountType.Promo, promotionId).Result)
                {
                    // Controllers are built on demand, and the build is retried on each such promo
                    // until it yields at least one.
                    if (_controllers.Count == 0)
                    {
                        LoadControllers();
                    }
                    if (_controllers.Count == 0)
                    {
                        _debout.Write(LogSeverityLevel.Error, "Cannot process discount, system not ready. Please try again later");

                        // With no controllers, the message is shown on the originating terminal
                        // and waited on synchronously, and the promo stays applied.
                        IRenvaViaPresenter presenter = _presenterFactory.GetPresenter(termId);
                        var task =presenter.ShowMessage(checkId, "Cannot process discount, system not ready. Please try again later");
                        task.Wait();
                    }
                    else
                    {
                        // A termId with no controller makes the indexer throw
                        // KeyNotFoundException, which the catch below logs.
                        var controller = _controllers[termId];
                        if (controller != null)
                        {
                            var approvalState = await controller.ValidiateDiscount(DiscountType.Promo,
                                managerId: managerId, employeeId: employeeId, queueId: queueId, tableId: tableId,
                                checkId: checkId, discountDatabaseId: promotionId);
                            _debout.Write("ValidateDiscount returned "+approvalState);
                            //if discount wasn't honored -> delete the promotion
                            if (approvalState != DiscountApprovalState.Approved)
                            {
                                // Any state other than Approved removes the promo, with the
                                // configured user number passed as the deleting manager.
                                DeletePromo(termId, _zallenixUserNumber, checkId, promoId);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("ApplyPromoEvent", ex);
            }
            _debout.WriteFunctionEnd("ApplyPromoEvent");
        }

        /// <summary>
        /// Finds the terminal, the employee and the check's promotion with this promo id, deletes
        /// it through the check ops and refreshes the check display.
        /// </summary>
        private void DeletePromo(int termId, int managerId, int checkId, int promoId)
        {
            _debout.WriteFunctionStart("DeletePromo", termId, managerId, checkId, promoId);
            try
            {
                var terminal = _alohaEntities.FindTerminalOps(termId);
                var employee = _alohaEntities.FindEmployee(managerId);
                if (terminal != null)
                {
                    var promos = terminal.GetCheckPromotions(checkId);
                    if (promos != null)
                    {
                        // Single throws when the check holds no promotion, or more than one, with
                        // this id. The exception is logged and nothing is deleted.
                        var promo = promos.Single(x => x.Id == promoId); //get the promotion to be deleted
                        ICheckOps checkOps;
                        terminal.GetCheckOps(checkId, out checkOps);
                        if (checkOps != null)
                        {
                            _deletingOurInvalidPromo = true;
                            var ret = checkOps.DeletePromotion(promo, employee);
                            _debout.Write("DeletePromotion returned " + ret);
                            checkOps.RefreshCheckDisplay();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("DeletePromo", ex);
            }
            finally
            {
                // Cleared in finally so that a failed deletion does not leave later host deletions
                // suppressed.
                _deletingOurInvalidPromo = false;
            }
            _debout.WriteFunctionEnd("DeletePromo");
        }

        /// <summary>
        /// Forwards a promo deletion to the processor unless it came from DeletePromo in this
        /// class.
        /// </summary>
        private void _pluginHost_DeletePromoEvent(int termId, int managerId, int employeeId, int queueId, int tableId, int checkId, int promotionId, int promoId)
        {
            _debout.WriteFunctionStart("DeletePromoEvent", termId, managerId, employeeId, queueId, tableId, checkId, promotionId, promoId);
            try
            {
                if (_processor != null && !_deletingOurInvalidPromo)
                {
                    _processor.DeleteCompOrPromo(termId,checkId,DiscountType.Promo,promoId,promotionId);
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("DeletePromoEvent", ex);
            }
            _debout.WriteFunctionEnd("DeletePromoEvent");
        }

        /// <summary>
        /// When a check closes, the processor is asked to finalize discounts for that check on that
        /// terminal.
        /// </summary>
        private void _pluginHost_CloseCheckEvent(int termId, int employeeId, int queueId, int tableId, int checkId)
        {
            _debout.WriteFunctionStart("CloseCheckEvent",termId, employeeId, queueId, tableId, checkId);
            try
            {
                if (_processor != null)
                {
                    _processor.FinalizeDiscount(termId, checkId);
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("CloseCheckEvent",ex);
            }
            _debout.WriteFunctionEnd("CloseCheckEvent");
        }

        /// <summary>
        /// Reads the host main window's rectangle from its handle and gives it to a new presenter
        /// factory. An injected factory is kept as is.
        /// </summary>
        public void Startup(int sourceTermId, int mainWindowHandle)
        {
            _debout.WriteFunctionStart("Startup", sourceTermId, mainWindowHandle);
            try
            {
                _debout.WriteFunctionEnd("Startup");
                if (_presenterFactory == null)
                {
                    AlviNor.AlohaActivityHandler.RECT windowRect;
                    WindowHelper.GetWindowRect(new HandleRef(this, (IntPtr)mainWindowHandle), out windowRect);
                    _presenterFactory = new RenvaViaPresenterFactory(_debout, _settings, _alohaEntities, windowRect);
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("Startup", ex);
            }
            _debout.WriteFunctionEnd("Startup");

        }

        /// <summary>
        /// Only logs entry and exit.
        /// </summary>
        public void Shutdown(SybeDorAlohaActivityPluginHost activity)
        {
            _debout.WriteFunctionStart("Shutdown",activity);
            try
            {
            }
            finally
            {
                _debout.WriteFunctionEnd("Shutdown");
            }
        }

        /// <summary>
        /// Runs the user login each time the entities report ready. A false state does nothing.
        /// </summary>
        private void AlohaEntities_ReadyStateChanged(ReadyStateChangedArgs args)
        {
            _debout.WriteFunctionStart("AlohaEntities_ReadyStateChanged",args);
            if (args.NewState)
            {
                try
                {
                    LoginZallenixUser();
                }
                catch (Exception ex)
                {
                    _debout.WriteException("AlohaEntities_ReadyStateChanged", ex);
                }
            }
            _debout.WriteFunctionEnd("AlohaEntities_ReadyStateChanged");
        }

        /// <summary>
        /// Creates one controller per terminal in the entities' terminal list, each with that
        /// terminal's presenter and the shared processor. An exception partway through is logged
        /// and keeps the entries already added.
        /// </summary>
        private void LoadControllers()
        {
            _debout.WriteFunctionStart("LoadControllers");
            try
            {
                if (_controllers.Count == 0)
                {
                    foreach (var terminal in _alohaEntities.TerminalOps)
                    {
                        var presenter = _presenterFactory.GetPresenter(terminal.Id);
                        _controllers.Add(terminal.Id, new RenvaViaController(_debout, presenter, _processor));
                    }
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("LoadControllers", ex);
            }
            finally
            {
                _debout.WriteFunctionEnd("LoadControllers");
            }
        }
    }
}
