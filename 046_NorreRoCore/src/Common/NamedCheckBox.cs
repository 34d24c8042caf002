/*
 * A control with no drawing logic of its own, so a template must render it. It carries a
 * three-state IsChecked plus captions for the true and false states, which default to "True" and
 * "False".
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.Core.Common
{
    public class NamedCheckBox : Control
    {
        public static readonly DependencyProperty TrueTextProperty = DependencyProperty.Register(
            "TrueText", typeof(string), typeof(NamedCheckBox), new FrameworkPropertyMetadata("True"));

        public static readonly DependencyProperty FalseTextProperty = DependencyProperty.Register(
            "FalseText", typeof(string), typeof(NamedCheckBox), new FrameworkPropertyMetadata("False"));

        /// <summary>
        /// Binds two-way by default, so a binding on IsChecked writes the user's choice back to its
        /// source without Mode=TwoWay. The default null is the indeterminate state.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked",
            typeof(bool?),
            typeof(NamedCheckBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public string TrueText
        {
            get => (string)GetValue(TrueTextProperty);
            set => SetValue(TrueTextProperty, value);
        }

        public string FalseText
        {
            get => (string)GetValue(FalseTextProperty);
            set => SetValue(FalseTextProperty, value);
        }

        public bool? IsChecked
        {
            get => (bool?)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
    }
}
