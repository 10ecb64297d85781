/*
 * Tracks whether every InputItemData in a group has a value and exposes the answer as AreAllSet,
 * with its own PropertyChanged event. The constructor subscribes to each item's PropertyChanged,
 * and each IsSet change recomputes AreAllSet by scanning all the items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RalreTia.Controls.MultiTypeInput
{
    public class MultiTypeInputController : INotifyPropertyChanged
    {
        bool _AreAllSet = false;
        public bool AreAllSet
        {
            get { return _AreAllSet; }
            // The setter goes through SetField, so the AreAllSet event fires only when the
            // combined result flips, not on every item change.
            private set { SetField<bool>(ref _AreAllSet, value,"AreAllSet"); }
        }

        InputItemData[] _InputTypeData;
        public InputItemData[] InputTypeData
        {
            get { return _InputTypeData; }
            // Replacing the array does not move the subscriptions, which stay on the items passed
            // to the constructor; VerifyInput scans whatever array is current.
            set { _InputTypeData = value; }
        }

        public MultiTypeInputController(InputItemData[] inputData)
        {
            InputTypeData = inputData;

            foreach (InputItemData iid in inputData)
            {
                iid.PropertyChanged += new PropertyChangedEventHandler(InputData_PropertyChanged);
            }
        }

        void InputData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsSet changes matter here. AreAllSet is not computed in the constructor, so it
            // reads false until the first IsSet change.
            if (e.PropertyName == "IsSet")
            {
                this.AreAllSet = VerifyInput();
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion

        private bool VerifyInput()
        {
            // The scan stops at the first unset item, and an empty array yields true.
            foreach (InputItemData inputData in this.InputTypeData)
            {
                if (inputData.IsSet == false)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
