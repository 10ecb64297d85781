/*
 * Holds a tax id and an exempt flag for binding. IsTaxIdOK is true when the id is non-empty or the
 * exempt flag is off. Each setter also raises IsTaxIdOK, so bindings to it update.
 */
using System;
using AtgUX;
using AtgConnect;

namespace TalbeZo.ViewModels
{
    class TaxExemptVM : BindableObject
    {
        IAlohaEntities _AlohaEntities;

        string _taxId = string.Empty;
        /// <summary>
        /// Starts exempt with an empty id, so IsTaxIdOK starts false.
        /// </summary>
        bool _isExempt = true;
        
        public TaxExemptVM(IAlohaEntities alohaEntities)
        {
            _AlohaEntities = alohaEntities;
        }
       
        public string TaxId
        {
            get { return _taxId; }
            set
            {
                if( _taxId != value )
                {
                    _taxId = value;
                    RaisePropertyChanged(() => TaxId);
                    RaisePropertyChanged(() => IsTaxIdOK);
                }
            }
        }

        public bool IsExempt
        {
            get { return _isExempt; }
            set
            {
                if (_isExempt != value)
                {
                    _isExempt = value;
                    RaisePropertyChanged(() => IsExempt);
                    RaisePropertyChanged(() => IsTaxIdOK);
                }
            }
        }

        public bool IsTaxIdOK
        {
            // Exempt with "" gives false; exempt with "123" gives true; not exempt gives true for
            // any id.
            get { return !String.IsNullOrEmpty(TaxId) || IsExempt == false; }
        }
    }
}
