using System;
using System.Collections.Generic;
using System.Linq;
using Fenvivia.Ixtafen.Loyalty.Common.ChangeTracking.ChangeTracker;
using System.Diagnostics;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Serialization;

namespace Fenvivia.Ixtafen.Loyalty.Common.ChangeTracking.ChangeTracker
{
    [Serializable]
    public abstract class PropertyChangeTracker : IChangeTracker, IEditableObject, INotifyPropertyChanged, IRevertibleChangeTracking, IChangeTracking
    {
       [XmlIgnore]
        public bool IsDirty { get { return ObjectState == ChangeTrackerState.Modified; } }

       [XmlIgnore]
        public bool IsLoading { get { return _isLoading; } }

        public PropertyChangeTracker() : this(OnOffSwitch.On, false)
        {
        }

        private ChangeTrackerState _currentState;
        Dictionary<string, object> _originalValues = null;
        bool _editing = false;
        bool _restoringValues = false;
        bool _checkPropertyNames = false;
        bool _isLoading = false;
        ChangeTrackerState _stateBeforeEdit;

        /// <summary>
        /// Empty handlers are attached so both events can be raised without a null check.
        /// </summary>
        public PropertyChangeTracker(OnOffSwitch trackingMode, bool isLoading)
        {
            TrackChanges = trackingMode;
            PropertyChanged += new PropertyChangedEventHandler((s, e) => { });
            ObjectStateChanged += new Action<object, ObjectStateChangedEventArgs>((s, e) => { });
            ObjectState = ChangeTrackerState.New;
            _isLoading = isLoading;
            _editing = false;
        }

        /// <summary>
        /// One entry per property saved since BeginEdit. ModifiedValue is read by reflection at
        /// call time, so a property set from "A" to "B" and back to "A" is still listed, with both
        /// values "A".
        /// </summary>
        [XmlIgnore]
        public List<ChangedValue> Changes
        {
            get
            {
                List<ChangedValue> changes = new List<ChangedValue>();
                
                if (_originalValues == null) return changes;

                foreach (var originalValue in _originalValues)
                {
                    changes.Add(new ChangedValue
                    {
                        PropertyName = originalValue.Key,
                        OriginalValue = originalValue.Value,
                        ModifiedValue = GetPropertyValue(originalValue.Key)
                    });
                }

                return changes;
            }
        }

        private OnOffSwitch _trackChanges;
        public OnOffSwitch TrackChanges
        {
            get => _trackChanges; set => _trackChanges = value;
        }
        [XmlIgnore]
        public ChangeTrackerState ObjectState
        {
            get
            {
                return _currentState;
            }
            private set
            {
                ChangeTrackerState origState = _currentState;
                // ObjectStateChanged fires only on an actual change, after the field has been
                // updated.
                if (_currentState != value)
                {
                    _currentState = value;
                    ObjectStateChanged(this, new ObjectStateChangedEventArgs() { OriginalState = origState, NewState = value });
                }
            }
        }

        public event Action<object, ObjectStateChangedEventArgs> ObjectStateChanged;


        #region Event handling

        /// <summary>
        /// IEditableObject.BeginEdit
        /// Begins an editing session, restoring original values on CancelEdit() and applying changes on EndEdit()
        /// </summary>
        public void BeginEdit()
        {
            // With tracking off no session starts, so Set assigns without saving originals or
            // raising events.
            if (TrackChanges == OnOffSwitch.Off)
            {
                _editing = false;
                return;
            }

            _editing = true;
            // An existing dictionary is kept, so a repeated BeginEdit keeps the earliest saved
            // originals.
            if (_originalValues == null) _stateBeforeEdit = ObjectState;
            _originalValues = _originalValues ?? new Dictionary<string, object>();
        }

        /// <summary>
        /// IEditableObject.CancelEdit
        /// Ends an editing session and reassigns original property values
        /// </summary>
        public void CancelEdit()
        {
            // Restore runs before the dictionary is cleared, because it iterates over it.
            RestoreOriginalValues();
            if (_originalValues != null) ObjectState = _stateBeforeEdit;
            _editing = false;
            _originalValues = null;
        }

        /// <summary>
        /// IEditableObject.EndEdit
        /// </summary>
        public void EndEdit()
        {
            // The originals are kept, so Changes still reports them and a later CancelEdit can
            // still restore them.
            _editing = false;
        }

        /// <summary>
        /// Event that occurs whenever the value of a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set property value and fire PropertyChanged event if value changes
        /// </summary>
        /// <typeparam name="TProperty">The type of the property</typeparam>
        /// <param name="propertyName">The name of the property (usually passed using 'MethodBase.GetCurrentMethod().Name.Substring(4)')</param>
        /// <param name="property">A reference to the backing field of the property</param>
        /// <param name="value">The new value of the property</param>
        protected void Set<TProperty>(string propertyName, ref TProperty property, TProperty value)
        {
            // The name check runs before the equality check. This is what lets CheckPropertyNames
            // detect mismatches by writing back unchanged values.
            if (_checkPropertyNames) CheckPropertyName(propertyName);
            // Setting an equal value does nothing: no original is saved and no event is raised.
            if (object.Equals(property, value)) return;

            // Set value directly if not editing or restoring values
            if ((_editing == false) || (_restoringValues == true) || (_isLoading == true))
            {
                // A direct assignment raises no PropertyChanged and leaves ObjectState as it is.
                property = value;
            }
            else
            {
                // Save original value
                SaveOriginalValue(propertyName, property);

                // Set value                
                property = value;

                // Set to modified
                OnPropertyChanged(propertyName);
                ObjectState = ChangeTrackerState.Modified;
            }
        }

        /// <summary>
        /// Set property value and fire PropertyChanged event if value changes
        /// </summary>
        /// <typeparam name="TProperty">The type of the property</typeparam>
        /// <param name="mb">'MethodBase.GetCurrentMethod()' from the property setter method</param>
        /// <param name="property">A reference to the backing field of the property</param>
        /// <param name="value">The new value of the property</param>
        protected void Set<TProperty>(MethodBase mb, ref TProperty property, TProperty value)
        {
            // Strips the first four characters, e.g. "set_Name" becomes "Name". This assumes mb is
            // a property setter.
            string propertyName = mb.Name.Remove(0, 4); //remove 'set_' from MethodBase name

            if (object.Equals(property, value)) return;

            // Set value directly if not editing or restoring values
            if ((_editing == false) || (_restoringValues == true) || (_isLoading == true))
            {
                property = value;
            }
            else
            {
                // Save original value
                SaveOriginalValue(propertyName, property);

                // Set value                
                property = value;

                OnPropertyChanged(propertyName);
                ObjectState = ChangeTrackerState.Modified;
            }
        }

        /// <summary>
        /// Set property value and fire PropertyChanged event if value changes
        /// </summary>
        /// <typeparam name="TProperty">The type of the property</typeparam>
        /// <param name="propertyExpression">Lambda expression in MyClass, i.e. Set(() => this.MyProperty, ref _myProperty, value);</param>
        /// <param name="property">A reference to the backing field of the property</param>
        /// <param name="value">The new value of the property</param>
        protected void Set<T, TProperty>(Expression<Func<T, TProperty>> propertyExpression, ref TProperty property, TProperty value)
        {
            // The property name comes from the expression, e.g. x => x.Name gives "Name".
            Set(TypeHelper.GetProperty<T, TProperty>(propertyExpression).Name, ref property, value);
        }

        private object GetPropertyValue(string name)
        {
            try
            {
                // GetProperty returns null for an unknown name. The resulting
                // NullReferenceException is turned into an ArgumentException naming the type.
                return this.GetType().GetProperty(name).GetValue(this, null);
            }
            catch (NullReferenceException)
            {
                throw new ArgumentException(string.Format("Property '{0}' does not exist on type '{1}'", name, this.GetType().FullName));
            }
        }

        private void CheckPropertyName(string propertyName)
        {
            StackTrace trace = new StackTrace();
            StackFrame[] frames = trace.GetFrames();
            // Frame 0 is this method, 1 is Set and 2 is expected to be the property setter. This
            // holds only when the setter calls the string overload of Set directly.
            string callerName = frames[2].GetMethod().Name.Replace("set_", ""); // Grab name of method that called this method

            if (callerName == null) return;

            if (callerName != propertyName)
            {
                throw new Exception(string.Format("SetProperty() called by property '{0}' but property name of '{1}' was specified", callerName, propertyName));
            }
        }

        private void SaveOriginalValue(string propertyName, object propertyValue)
        {
            // There is no dictionary outside an editing session, so nothing is recorded.
            if (_originalValues == null) return;
            // The first value wins, so later sets in the same session keep the value from before
            // the edit.
            if (_originalValues.ContainsKey(propertyName)) return;
            _originalValues.Add(propertyName, propertyValue);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Assign values to properties in _originalValues hash table
        /// </summary>
        private void RestoreOriginalValues()
        {
            if (_originalValues == null) return;

            try
            {
                // While this flag is set, each public setter invoked below assigns directly,
                // without saving originals or raising PropertyChanged. The finally clears it even
                // if a setter throws.
                _restoringValues = true;
                foreach (var kvp in _originalValues)
                {
                    this.GetType().GetProperty(kvp.Key).SetValue(this, kvp.Value, null);
                }
            }
            finally
            {
                _restoringValues = false;
            }
        }

        /// <summary>
        /// Both the loading flag and tracking off make Set assign directly. A BeginEdit during
        /// loading also starts no session.
        /// </summary>
        public void BeginLoading()
        {
            _isLoading = true;
            TrackChanges = OnOffSwitch.Off;
        }

        public void EndLoading()
        {
            EndLoading(ChangeTrackerState.Loaded);
        }

        /// <summary>
        /// Tracking is switched on whatever it was before loading. ObjectStateChanged fires if
        /// newState differs from the current state.
        /// </summary>
        public void EndLoading(ChangeTrackerState newState)
        {
            _isLoading = false;
            TrackChanges = OnOffSwitch.On;
            ObjectState = newState;  
        }

        /// <summary>
        /// Writes each writable property back its own value on a fresh instance, so each setter's
        /// name check runs.
        /// </summary>
        public static void CheckPropertyNames<T1>() where T1 : PropertyChangeTracker, new()
        {
            T1 t = new T1();
            t._checkPropertyNames = true;

            foreach (PropertyInfo pi in t.GetType().GetProperties())
            {
                object value = pi.GetValue(t, null);
                try
                {
                    if (pi.CanWrite) pi.SetValue(t, value, null);
                }
                catch (Exception ex)
                {
                    // SetValue wraps setter exceptions in TargetInvocationException, so the inner
                    // exception is rethrown instead.
                    throw ex.InnerException;
                }
            }

            t._checkPropertyNames = false;
        }
        #endregion

        #region IChangeTracking Members

        /// <summary>
        /// Has an effect only during an editing session.
        /// </summary>
        public void RejectChanges()
        {
            if (_editing) CancelEdit();
        }

        /// <summary>
        /// Ends an editing session and keeps its values: the state returns to what it was before
        /// the edit and the saved originals are dropped.
        /// </summary>
        public void AcceptChanges()
        {
            if (_editing) EndEdit();
            if (_originalValues != null) ObjectState = _stateBeforeEdit;
            _originalValues = null;
        }

        public bool IsChanged
        {
            get { return _currentState == ChangeTrackerState.Modified; }
        }

        #endregion
    }    
}
