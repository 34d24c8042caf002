// Stand-in for the VALTEMEX.WPF.Core library (not served by any registry): only the members this program calls.
using System.ComponentModel;

namespace VALTEMEX.WPF.Core.DataModels
{
    /// <summary>A property change that carries the old and the new value.</summary>
    public class PropertyChangedExtendedEventArgs : PropertyChangedEventArgs
    {
        public PropertyChangedExtendedEventArgs(string propertyName, object oldValue, object newValue)
            : base(propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }
}
