using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Common.Utils
{
    /// <summary>
    /// Base for bindable models: raises PropertyChanged by name or by a property expression.
    /// </summary>
    [Serializable]
    public abstract class NotifyPropertyBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>True once something listens to PropertyChanged (screens subscribe a detail only once).</summary>
        public bool IsPropertyChangedEventAssigned => PropertyChanged != null;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body as MemberExpression ?? (property.Body as UnaryExpression)?.Operand as MemberExpression;
            RaisePropertyChanged(body?.Member.Name);
        }

        /// <summary>
        /// Raises PropertyChanged with both values (PropertyChangedExtendedEventArgs).
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> property, T oldValue, T newValue)
        {
            var body = property.Body as MemberExpression ?? (property.Body as UnaryExpression)?.Operand as MemberExpression;
            PropertyChanged?.Invoke(this, new PropertyChangedExtendedEventArgs(body?.Member.Name, oldValue, newValue));
        }
    }
}
