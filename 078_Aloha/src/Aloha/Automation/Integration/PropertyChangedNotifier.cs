/*
 * A base class that raises PropertyChanged once for each name passed, in order, and does nothing
 * when there are no subscribers. The handler field is NonSerialized, so subscribers are left out
 * of serialization and the field is null after deserialization.
 */
using System;
using System.ComponentModel;

namespace Aloha.Automation.Integration
{
    #region PropertyChangedNotifier

    [Serializable]
    public abstract class PropertyChangedNotifier : INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler m_PropertyChanged;

        protected virtual void OnPropertyChanged(params string[] properties)
        {
            foreach (var property in properties)
            {
                if (m_PropertyChanged != null)
                {
                    m_PropertyChanged(this, new PropertyChangedEventArgs(property));
                }
            }
        }

        public virtual event PropertyChangedEventHandler PropertyChanged
        {
            add { m_PropertyChanged += value; }
            remove { m_PropertyChanged -= value; }
        }
    }

    #endregion
}
