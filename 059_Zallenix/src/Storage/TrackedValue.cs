using System.Collections.Generic;

namespace Storage
{
    /// <summary>
    /// Holds a value together with a flag telling whether it has changed.
    /// </summary>
    internal struct TrackedValue<T>
    {
        private T _value;
        private bool _changed;

        public bool IsChanged()
        {
            return _changed;
        }

        private void SetChanged(bool changed)
        {
            _changed = changed;
        }

        public T GetValue()
        {
            return _value;
        }

        public void SetValue(T value)
        {
            Assign(value);
        }

        public TrackedValue(T value)
        {
            // All fields are zeroed first. Assign then marks a change only when the value differs
            // from default(T), so new TrackedValue<int>(0) reports no change.
            this = default(TrackedValue<T>);
            Assign(value);
        }

        /// <summary>
        /// Assigns the value and marks it as changed if it differs from the current one.
        /// </summary>
        public void Assign(T value)
        {
            // Assigning an equal value leaves the flag as it was and never clears it.
            if (!EqualityComparer<T>.Default.Equals(_value, value))
            {
                _value = value;
                SetChanged(true);
            }
        }

        public void ResetChanged()
        {
            SetChanged(false);
        }

        public static implicit operator T(TrackedValue<T> storable)
        {
            return storable._value;
        }
    }
}
