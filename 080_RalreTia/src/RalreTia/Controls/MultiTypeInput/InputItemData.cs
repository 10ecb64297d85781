/*
 * Holds one input's state and raises PropertyChanged, through SetField, only when a stored value
 * actually changes. Setting Value turns an empty string into null, passes the result to the
 * ValidateValue hook and stores it. It then keeps IsSet equal to whether a value is present, which
 * raises a second change event that listeners react to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RalreTia.Controls.MultiTypeInput
{
    public class InputItemData : INotifyPropertyChanged
    {
        string _LabelText;
        public string LabelText
        {
            get { return _LabelText; }
            set { SetField<string>(ref _LabelText, value,"LabelText"); }
        }

        object _Value;
        public object Value
        {
            get { return _Value; }
            set
            {
                // Only an exact empty string becomes null. A non-string gives null from the as
                // cast, and String.Compare ranks null below the empty string, so such a value is
                // kept.
                if (String.Compare(String.Empty, value as string, StringComparison.InvariantCulture) == 0)
                    value = null;

                ValidateValue(value);

                SetField<object>(ref _Value, value, "Value");

                // This runs after the Value event, so listeners see Value change before IsSet. For
                // example, setting "42" on an unset item raises Value and then IsSet (true);
                // setting "" later raises Value and then IsSet (false).
                if (_Value != null && IsSet == false)
                    IsSet = true;

                else if (_Value == null && IsSet == true)
                    IsSet = false;
            }
        }

        object _DefaultValue;
        public object DefaultValue 
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }

        Nullable<int> _MinLength;
        public Nullable<int> MinLength
        {
            get { return _MinLength; }
            set { _MinLength = value; }
        }

        Nullable<int> _MaxLength;
        public Nullable<int> MaxLength
        {
            get { return _MaxLength; }
            set { _MaxLength = value; }
        }

        bool _IsSet = false;
        public bool IsSet
        {
            get { return _IsSet; }
            set { SetField<bool>(ref _IsSet, value,"IsSet"); }
        }

        DataType _DataType;
        public DataType DataType
        {
            get { return _DataType; }
            set { _DataType = value; }            
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            // An equal value returns false and raises no event, so assigning the same Value or
            // IsSet again notifies nobody.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// This empty hook is called before the value is stored; an override that throws leaves
        /// Value and IsSet unchanged.
        /// </summary>
        protected virtual void ValidateValue(Object newValue)
        {
        }
    }
}
