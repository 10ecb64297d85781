/*
 * Wraps a loyalty callback message object so a UI can bind to it and edit it. Each property reads
 * from the wrapped callback, and each setter writes back to it. A setter raises a change
 * notification only when the new value differs from the stored one. The constructor builds one
 * nested line view model for each multi-entry line of the callback. Those line view models are
 * numbered from 1 and follow the same read-through, write-back pattern. Both classes build their
 * lists of enum choices lazily on first access and then keep them.
 */
namespace ObdaTia.LoyaltyProviders.Generic.ViewModel
{
    using System.Linq;
    using ZallenixGenericLoyaltyClient.Messages;
    using AtgUX;

    /// <summary>
    /// The ViewModel for the <see cref="GenericLoyaltyCallback"/> model.
    /// This class implements <see cref="System.ComponentModel.INotifyPropertyChanged"/> so that bindings are notified when properties change.
    /// </summary>
    public class GenericLoyaltyCallbackVM : BindableObject
    {
        /// <summary>
        /// Every bound property reads and writes this instance directly, so edits made through the
        /// view model land in the message object the caller passed in.
        /// </summary>
        private readonly GenericLoyaltyCallback _callback;
        /// <summary>
        /// Stays null until CallbackTypes is first read.
        /// </summary>
        private ObservableCollectionEx<GenericLoyaltyCallback.CallbackType> _callbackTypes;

        /// <summary>
        /// Built once in the constructor and never rebuilt, so it holds one wrapper for each
        /// multi-entry line present at construction time.
        /// </summary>
        private MultiEntryLineVM[] _multiEntryLines;  
        /// <summary>
        /// Initializes a new instance of the <see cref="GenericLoyaltyCallbackVM"/> class.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public GenericLoyaltyCallbackVM(GenericLoyaltyCallback callback)
        {
            this._callback = callback;

            // The callback and its MultiEntryLines array must be non-null here, or this line
            // throws. An empty array yields an empty wrapper array.
            _multiEntryLines = new MultiEntryLineVM[_callback.MultiEntryLines.Length];
            for (int i = 0; i < _multiEntryLines.Length; i++)
            {
                // Each wrapper gets the line at the same index and a 1-based sequence number. For
                // three lines, the ids are 1, 2 and 3, and their names read "Line: 1" to "Line:
                // 3".
                _multiEntryLines[i] = new MultiEntryLineVM(_callback.MultiEntryLines[i], i + 1);
            }
        }

        /// <summary>
        /// Gets the callback.
        /// </summary>
        /// <value>The callback.</value>
        public GenericLoyaltyCallback Callback
        {
            get
            {
                return _callback;
            }
        }

        /// <summary>
        /// Gets the callback types.
        /// </summary>
        /// <value>The callback types.</value>
        public ObservableCollectionEx<GenericLoyaltyCallback.CallbackType> CallbackTypes
        {
            get
            {
                // The list is built on the first get, and every later get returns that same
                // instance.
                if (null == _callbackTypes)
                {
                    _callbackTypes = new ObservableCollectionEx<GenericLoyaltyCallback.CallbackType>();
                    // Enum.GetValues lists the values in order of their underlying numbers, so the
                    // choices appear in that order rather than in declaration order.
                    foreach (GenericLoyaltyCallback.CallbackType callbackType in System.Enum.GetValues(typeof(GenericLoyaltyCallback.CallbackType)).Cast<GenericLoyaltyCallback.CallbackType>())
                    {
                        _callbackTypes.Add(callbackType);
                    }
                }

                return _callbackTypes;
            }
        }

        /// <summary>
        /// Gets the type of the callback.
        /// </summary>
        /// <value>The type of the callback.</value>
        public string CallbackTypeString
        {
            // This property is read-only and has no notification of its own; bindings learn of
            // changes through the CallbackTypeValue setter.
            get { return _callback.CallBackTypeString; }
        }

        /// <summary>
        /// Gets or sets the callback type.
        /// </summary>
        /// <value>The callback type.</value>
        public GenericLoyaltyCallback.CallbackType CallbackTypeValue
        {
            get { return _callback.CallbackTypeValue; }
            set
            {
                // Skipping equal values means assigning the current type again raises no
                // notifications.
                if (_callback.CallbackTypeValue != value)
                {
                    _callback.CallbackTypeValue = value;
                    this.RaisePropertyChanged(() => this.CallbackTypeValue);
                    // The string is re-announced after a type change so that any display bound to
                    // it re-reads it from the callback.
                    this.RaisePropertyChanged(() => this.CallbackTypeString);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is print enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is print enabled; otherwise, <c>false</c>.</value>
        public bool IsPrintButtonEnabled
        {
            get { return _callback.EnablePrintButton; }
            set
            {
                // This property is exposed under a different name than the field it wraps, so
                // bindings must use IsPrintButtonEnabled.
                if (_callback.EnablePrintButton != value)
                {
                    _callback.EnablePrintButton = value;
                    this.RaisePropertyChanged(() => this.IsPrintButtonEnabled);
                }
            }
        }

        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        /// <value>The header.</value>
        public string Header
        {
            get { return _callback.Header; }
            set
            {
                // The string comparison is by value, so setting an equal but separate string
                // object raises no notification.
                if (_callback.Header != value)
                {
                    _callback.Header = value;
                    this.RaisePropertyChanged(() => this.Header);
                }
            }
        }

        /// <summary>
        /// Gets or sets the body.
        /// </summary>
        /// <value>The body.</value>
        public string Body
        {
            get { return _callback.Body; }
            set
            {
                if (_callback.Body != value)
                {
                    _callback.Body = value;
                    this.RaisePropertyChanged(() => this.Body);
                }
            }
        }

        /// <summary>
        /// Gets or sets the min length.
        /// </summary>
        /// <value>The min length.</value>
        public int MinLength
        {
            get { return _callback.MinLength; }
            set
            {
                // The minimum is stored as given, with no comparison against MaxLength.
                if (_callback.MinLength != value)
                {
                    _callback.MinLength = value;
                    this.RaisePropertyChanged(() => this.MinLength);
                }
            }
        }

        /// <summary>
        /// Gets or sets the max length.
        /// </summary>
        /// <value>The max length.</value>
        public int MaxLength
        {
            get { return _callback.MaxLength; }
            set
            {
                if (_callback.MaxLength != value)
                {
                    _callback.MaxLength = value;
                    this.RaisePropertyChanged(() => this.MaxLength);
                }
            }
        }

        /// <summary>
        /// Returns the constructor's array itself, with no change notification. Lines added to the
        /// callback later don't appear here.
        /// </summary>
        public MultiEntryLineVM[] MultiEntryLines
        {
            get
            {
                return _multiEntryLines;
            }
        }


        /// <summary>
        /// Binding wrapper for one multi-entry line of the callback. It carries its 1-based
        /// position so the UI can label it.
        /// </summary>
        public class MultiEntryLineVM : BindableObject
        {
            /// <summary>
            /// Reads and writes through this field go to the line element taken from the callback's
            /// array at construction.
            /// </summary>
            private GenericLoyaltyCallback.MultiEntryLine _mulitEntryLine;
            /// <summary>
            /// Set once from the outer constructor's loop index plus one.
            /// </summary>
            private readonly int _sequenceId;
            private ObservableCollectionEx<MultiEntryRequest.MultiEntryRequestType> _entryRequestTypes;

            public MultiEntryLineVM(GenericLoyaltyCallback.MultiEntryLine multiEntryLine, int sequenceId)
            {
                _mulitEntryLine = multiEntryLine;
                _sequenceId = sequenceId;
            }

            public int SequenceId
            {
                get
                {
                    return _sequenceId;
                }
            }

            public string EntryLineName
            {
                // Built on every read from the sequence id; for id 2, this gives "Line: 2".
                get { return string.Format("Line: {0}", this.SequenceId); }
            }

            public bool IsEnabled 
            {
                get 
                {
                    // Each property below reads the wrapped line on every get, so the view model
                    // keeps no copy of its own.
                    return _mulitEntryLine.IsEnabled;
                }
                set 
                {
                    // As in the outer class, only a real change is written and announced.
                    if (_mulitEntryLine.IsEnabled != value)
                    {
                        _mulitEntryLine.IsEnabled = value;
                        this.RaisePropertyChanged(() => this.IsEnabled);
                    }
                }
            }

            public string EntryHeader
            {
                get
                {
                    return _mulitEntryLine.EntryHeader;
                }
                set
                {
                    if (_mulitEntryLine.EntryHeader != value)
                    {
                        _mulitEntryLine.EntryHeader = value;
                        this.RaisePropertyChanged(() => this.EntryHeader);
                    }
                }
            }

            public string EntryValue
            {
                get
                {
                    return _mulitEntryLine.EntryValue;
                }
                set
                {
                    if (_mulitEntryLine.EntryValue != value)
                    {
                        _mulitEntryLine.EntryValue = value;
                        this.RaisePropertyChanged(() => this.EntryValue);
                    }
                }
            }
            
            /// <summary>
            /// Offers every MultiEntryRequestType value as a choice. It is built on first access
            /// and reused afterwards.
            /// </summary>
            public ObservableCollectionEx<MultiEntryRequest.MultiEntryRequestType> EntryRequestTypes
            {
                get
                {
                    if (null == _entryRequestTypes)
                    {
                        _entryRequestTypes = new ObservableCollectionEx<MultiEntryRequest.MultiEntryRequestType>();
                        // The foreach variable's explicit type casts each boxed enum value, so no
                        // Cast call is needed here, unlike the outer list.
                        foreach (MultiEntryRequest.MultiEntryRequestType type in System.Enum.GetValues(typeof(MultiEntryRequest.MultiEntryRequestType)))
                        {
                            _entryRequestTypes.Add(type);
                        }
                    }

                    return _entryRequestTypes;
                }
            }

            public MultiEntryRequest.MultiEntryRequestType RequestType
            {
                get
                {
                    return _mulitEntryLine.RequestType;
                }
                set
                {
                    // Enum values compare by their underlying number, so re-selecting the current
                    // type raises no notification.
                    if (_mulitEntryLine.RequestType != value)
                    {
                        _mulitEntryLine.RequestType = value;
                        this.RaisePropertyChanged(() => this.RequestType);
                    }
                }
            }

            public bool Required
            {
                get
                {
                    return _mulitEntryLine.Required;
                }
                set
                {
                    if (_mulitEntryLine.Required != value)
                    {
                        _mulitEntryLine.Required = value;
                        this.RaisePropertyChanged(() => this.Required);
                    }
                }
            }

            public int ResponseMaxLength
            {
                get
                {
                    return _mulitEntryLine.ResponseMaxLength;
                }
                set
                {
                    // The maximum is stored as given, with no comparison against
                    // ResponseMinLength.
                    if (_mulitEntryLine.ResponseMaxLength != value)
                    {
                        _mulitEntryLine.ResponseMaxLength = value;
                        this.RaisePropertyChanged(() => this.ResponseMaxLength);
                    }
                }
            }

            public int ResponseMinLength
            {
                get
                {
                    return _mulitEntryLine.ResponseMinLength;
                }
                set
                {
                    // The minimum is stored as given, with no comparison against
                    // ResponseMaxLength.
                    if (_mulitEntryLine.ResponseMinLength != value)
                    {
                        _mulitEntryLine.ResponseMinLength = value;
                        this.RaisePropertyChanged(() => this.ResponseMinLength);
                    }
                }
            }
        }
    }
}
