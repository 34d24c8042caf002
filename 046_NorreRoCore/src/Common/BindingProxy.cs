/*
 * Holds one object in its Data dependency property. As a Freezable, it must override
 * CreateInstanceCore, which returns a fresh, empty BindingProxy for cloning.
 */
using System.Windows;

namespace NorreRo.Core.Common
{
    public class BindingProxy : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(
                nameof(Data),
                typeof(object),
                typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
