/*
 * Holds any object in the Data dependency property of a Freezable. A binding can set Data on the
 * proxy, and other bindings can read it back. CreateInstanceCore lets WPF clone the proxy.
 */
using System.Windows;

namespace NorreRo.CommonUi.Helpers
{
    public class DataContextProxy : Freezable
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(nameof(Data), typeof(object),
                typeof(DataContextProxy), new UIPropertyMetadata(null));

        protected override Freezable CreateInstanceCore()
        {
            return new DataContextProxy();
        }

        public object Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }
    }
}
