/*
 * Manages a list of callback view models, each edited through a modal CallbackEditor window.
 * InitCommands registers AddCallback, EditCallback and RemoveCallback; these change the list or
 * the current selection and then raise a change notice for CallbackVms. GetCallbacks exposes the
 * wrapped GenericLoyaltyCallback objects only while IsCallbacksEnabled is true. The header, body,
 * type and print-button properties are bindable values with preset defaults that raise a notice
 * only on a real change.
 */
using AtgUX;
using System;
using System.Collections.Generic;
using System.Linq;
using ObdaTia.LoyaltyProviders.Generic.Windows;

namespace ObdaTia.LoyaltyProviders.Generic.ViewModel
{
    public class GenericLoyaltyCallbackCollectionVM : BindableObject
    {
        #region Private Fields
        /// <summary>
        /// Readonly reference; the commands change only its contents, never the instance.
        /// </summary>
        private readonly ObservableCollectionEx<GenericLoyaltyCallbackVM> _callbackVms = new ObservableCollectionEx<GenericLoyaltyCallbackVM>();
        private GenericLoyaltyCallbackVM _currentCallbackVM;
        private GenericLoyaltyCallback.CallbackType _currentCallbackType;
        /// <summary>
        /// Starts true, so GetCallbacks returns the list unless this is switched off.
        /// </summary>
        private bool _isCallbacksEnabled = true;
        private bool _isCallbackPrintButtonEnabled = true;
        /// <summary>
        /// Preset header and body text, kept until a setter replaces it.
        /// </summary>
        private string _callbackHeader = "Test Callback";
        private string _callbackBody = "Testing the Callback system";
        #endregion

        #region Public Properties
        public ObservableCollectionEx<GenericLoyaltyCallbackVM> CallbackVms
        {
            get
            {
                return _callbackVms;
            }
        }

        public bool IsCallbacksEnabled
        {
            get
            {
                return _isCallbacksEnabled;
            }
            set
            {
                if (_isCallbacksEnabled != value)
                {
                    _isCallbacksEnabled = value;
                    RaisePropertyChanged(() => IsCallbacksEnabled);
                }
            }
        }

        public GenericLoyaltyCallbackVM CurrentCallbackVM
        {
            get
            {
                return _currentCallbackVM;
            }
            set
            {
                if (!ReferenceEquals(_currentCallbackVM, value))
                {
                    _currentCallbackVM = value;
                    RaisePropertyChanged(() => CurrentCallbackVM);
                }
            }
        }

        public GenericLoyaltyCallback.CallbackType CurrentCallbackType
        {
            get { return _currentCallbackType; }
            set
            {
                if (_currentCallbackType != value)
                {
                    _currentCallbackType = value;
                    RaisePropertyChanged(() => CurrentCallbackType);
                }
            }
        }

        public bool IsCallbackPrintButtonEnabled
        {
            get { return _isCallbackPrintButtonEnabled; }
            set
            {
                if (_isCallbackPrintButtonEnabled != value)
                {
                    _isCallbackPrintButtonEnabled = value;
                    RaisePropertyChanged(() => IsCallbackPrintButtonEnabled);
                }
            }
        }

        public string CallbackHeader
        {
            get { return _callbackHeader; }
            set
            {
                if (_callbackHeader != value)
                {
                    _callbackHeader = value;
                    RaisePropertyChanged(() => CallbackHeader);
                }
            }
        }
        public string CallbackBody
        {
            get { return _callbackBody; }
            set
            {
                if (_callbackBody != value)
                {
                    _callbackBody = value;
                    RaisePropertyChanged(() => CallbackBody);
                }
            }
        }
        #endregion

        protected override void InitCommands()
        {
            Commands.AddCommand("AddCallback", AddCallback);
            Commands.AddCommand("EditCallback", EditCallback);
            Commands.AddCommand("RemoveCallback", RemoveCallback);
        }

        private void AddCallback(object param)
        {
            var _ = LogHandler.Debout.WriteFunctionStart();
            try
            {
                // Wraps a freshly constructed callback, so the editor works on the view model
                // rather than on the raw object.
                var newCallbackVm = new GenericLoyaltyCallbackVM(new GenericLoyaltyCallback());
                var window = new CallbackEditor() { DataContext = newCallbackVm, };
                // ShowDialog blocks until the editor closes. Its result is not checked, so the new
                // callback is added however the window is closed.
                window.ShowDialog();


                _callbackVms.Add(newCallbackVm);
                RaisePropertyChanged(() => CallbackVms);

                // The new callback becomes current only when nothing is selected; an existing
                // selection is kept.
                if (CurrentCallbackVM == null)
                {
                    CurrentCallbackVM = _callbackVms.LastOrDefault();
                }
            }
            catch (Exception e)
            {
                // Logged and swallowed. Because the Add comes after the dialog, an exception from
                // the editor means nothing is added.
                LogHandler.Debout.WriteException(e);
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd();
            }
        }

        private void EditCallback(object param)
        {
            var _ = LogHandler.Debout.WriteFunctionStart();
            try
            {
                // With nothing selected, the method logs and returns early, and the finally block
                // still writes the function end.
                if (CurrentCallbackVM == null)
                {
                    LogHandler.Debout.Write("No current Callback");
                    return;
                }

                //Show editor, window is modal
                var window = new CallbackEditor() { DataContext = CurrentCallbackVM, };
                // The editor's DataContext is CurrentCallbackVM itself, so edits land in place and
                // nothing has to be copied back after the modal window closes.
                window.ShowDialog();

                // Raised even though no item was added or removed, so anything bound to the list
                // hears about the in-place edit.
                RaisePropertyChanged(() => CallbackVms);
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException(e);
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd();
            }
        }

        private void RemoveCallback(object param)
        {
            var _ = LogHandler.Debout.WriteFunctionStart();
            try
            {
                if (CurrentCallbackVM != null)
                {
                    _callbackVms.Remove(CurrentCallbackVM);
                    // Clears the selection, so another callback must be picked before the next
                    // removal or edit does anything.
                    CurrentCallbackVM = null;
                }

                // Raised whether or not a callback was actually removed.
                RaisePropertyChanged(() => CallbackVms);
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException(e);
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd();
            }
        }

        public IEnumerable<GenericLoyaltyCallback> GetCallbacks()
        {
            if (IsCallbacksEnabled)
            {
                // The query is deferred: it reads _callbackVms when the caller enumerates it, not
                // when it is returned, so changes made in between show up. The IsCallbacksEnabled
                // check, by contrast, happens only once, at call time.
                return from x in _callbackVms
                       select x.Callback;
            }
            else
            {
                // When disabled, callers get an empty sequence while the stored view models stay
                // in the list.
                return Enumerable.Empty<GenericLoyaltyCallback>();
            }
        }
    }
}
