using AtgConnect;
using System;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using TalbeZo.Commands;

namespace TalbeZo.ViewModels
{
    /// <summary>
    /// View Model for the ApplyPaymentCommand
    /// </summary>
    class ApplyPaymentVM : AtgUX.BindableObject
    {
        /// <summary>
        /// The ATG Entities model
        /// </summary>
        private IAlohaEntities _AlohaEntities;
        /// <summary>
        /// The backing field for Tenders
        /// </summary>
        private ObservableCollection<Tender> _tenders;
        /// <summary>
        /// The backing field for CurrentTender
        /// </summary>
        private Tender _currentTender;
        /// <summary>
        /// The backing field for Amount
        /// </summary>
        private double _amount;
        /// <summary>
        /// The backing field for Tip
        /// </summary>
        private double _tip;
        /// <summary>
        /// The backing field for CardNumber
        /// </summary>
        private string _cardNumber = "4444333322221111";
        /// <summary>
        /// The backing field for CardExpireDate
        /// </summary>
        private string _cardExpireDate;
        /// <summary>
        /// The backing field for TrackData
        /// </summary>
        private string _trackData;
        /// <summary>
        /// Constructs a new instance of ApplyPaymentVM
        /// </summary>
        /// <param name="alohaEntities">The ATG Entities model</param>
        public ApplyPaymentVM(IAlohaEntities alohaEntities, bool isNewPayment, bool isTrackCapture)
        {
            _AlohaEntities = alohaEntities;
            _tenders = new ObservableCollection<Tender>();
            foreach (Tender t in _AlohaEntities.Tenders)
            {
                _tenders.Add(t);
            }
            // Sets the property, so the surcharge text and default amount are applied
            // for the first tender.
            CurrentTender = _tenders.FirstOrDefault();

            // A year from now, formatted as MMyy, gives an expiry date that is always in the
            // future; for example March 2024 gives "0325".
            DateTime tomorrow = DateTime.Now + new TimeSpan(365, 0, 0, 0, 0);
            CardExpireDate = String.Format("{0:MMyy}", tomorrow);

            _isNewPayment = isNewPayment;
            IsTrackCapture = isTrackCapture;
        }

        /// <summary>
        /// Gets the Tenders
        /// </summary>
        public ObservableCollection<Tender> Tenders
        {
            get
            {
                return _tenders;
            }
        }
        /// <summary>
        /// Gets and sets the Current Tender
        /// </summary>
        public Tender CurrentTender
        {
            get
            {
                return _currentTender;
            }
            set
            {
                if (_currentTender != value)
                {
                    _currentTender = value;
                    RaisePropertyChanged(() => CurrentTender);
                    // _currentTender is dereferenced here, so assigning null to CurrentTender
                    // throws.
                    Surcharge surcharge = _currentTender.Surcharge;
                    if (surcharge != null)
                    {
                        switch (surcharge.CalculationType)
                        {
                            // A flat surcharge shows as currency, with " + tax" when a tax is
                            // attached.
                            case global::AtgConnect.Surcharge.SurchargeCalculationType.Flat:
                                string plusTax = surcharge.Tax == null ? string.Empty : " + tax";
                                Surcharge = string.Format("+ {0:C}{1}", surcharge.Amount, plusTax);
                                break;
                            case global::AtgConnect.Surcharge.SurchargeCalculationType.Percentage:
                                // Amount is a fraction, so 0.035 is shown as "+ 3.5%".
                                Surcharge = string.Format("+ {0}%", surcharge.Amount * 100.0);
                                break;
                        }
                    }
                    else
                    {
                        Surcharge = string.Empty;
                    }
                    // A default amount is applied only when above 0.001, so a zero default keeps
                    // whatever amount was entered.
                    if (_currentTender.DefaultAmount > 0.001)
                    {
                        Amount = _currentTender.DefaultAmount;
                    }
                }
            }
        }

        /// <summary>
        /// Gets and sets the amount of the tender
        /// </summary>
        public double Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                if (_amount != value)
                {
                    _amount = value;
                    RaisePropertyChanged(() => Amount);
                }
            }
        }

        /// <summary>
        /// The backing field for Surcharge
        /// </summary>
        private string _surcharge = string.Empty;
        /// <summary>
        /// Gets and sets the surcharge of the tender
        /// </summary>
        public string Surcharge
        {
            get
            {
                return _surcharge;
            }
            set
            {
                if (_surcharge != value)
                {
                    // Set before the change notification so SurchargeVisibility reads the new
                    // state when it is raised.
                    _isSurcharged = !String.IsNullOrEmpty(value);
                    _surcharge = value;
                    RaisePropertyChanged(() => Surcharge);
                    RaisePropertyChanged(() => SurchargeVisibility);
                }
            }
        }

        /// <summary>
        /// The backing field for IsSurcharged
        /// </summary>
        private bool _isSurcharged;
        /// <summary>
        /// Gets and sets the tip of the tender
        /// </summary>
        public double Tip
        {
            get
            {
                return _tip;
            }
            set
            {
                if (_tip != value)
                {
                    _tip = value;
                    RaisePropertyChanged(() => Tip);
                }
            }
        }
        /// <summary>
        /// Gets and Sets the CardNumber
        /// </summary>
        public string CardNumber
        {
            get
            {
                return _cardNumber;
            }
            set
            {
                if (_cardNumber != value)
                {
                    _cardNumber = value;
                    RaisePropertyChanged(() => CardNumber);
                }
            }
        }
        /// <summary>
        /// Gets and Sets the CardExpireDate
        /// </summary>
        public string CardExpireDate
        {
            get
            {
                return _cardExpireDate;
            }
            set
            {
                if (_cardExpireDate != value)
                {
                    _cardExpireDate = value;
                    RaisePropertyChanged(() => CardExpireDate);
                }
            }
        }
        /// <summary>
        /// Gets and sets the TrackData
        /// </summary>
        public string TrackData
        {
            get
            {
                return _trackData;
            }
            set
            {
                if (_trackData != value)
                {
                    _trackData = value;
                    RaisePropertyChanged(() => TrackData);
                }
            }
        }
        /// <summary>
        /// Determines if fields should be visible for a new transaction
        /// </summary>
        public Visibility NewPaymentVisiblity
        {
            get
            {
                if (_isNewPayment)
                {
                    // For a new payment the fields follow track capture: shown only when track
                    // data is not being captured.
                    return TrackNot;
                }

                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Determines if fields should be visible for a new transaction
        /// </summary>
        public bool _isNewPayment = true;
        /// <summary>
        /// Determines if the track data should be obtained
        /// </summary>
        public bool IsTrackCapture
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the visible state for the track capture items
        /// </summary>
        public Visibility TrackOnly
        {
            get
            {
                if (IsTrackCapture)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Gets the visible state for the non-track capture items
        /// </summary>
        public Visibility TrackNot
        {
            get
            {
                if (!IsTrackCapture)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Gets the visible state for the surcharge amount
        /// </summary>
        public Visibility SurchargeVisibility
        {
            get
            {
                if (!_isSurcharged)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
            
        }
    }
}
