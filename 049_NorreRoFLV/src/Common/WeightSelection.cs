using System.Windows;
using System.Windows.Input;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.FLV.Common
{
    /// <summary>
    /// Adds attached properties and methods providing functionality of automatic selection of a test weight (any IFLVTestWeight) based on the required value
    /// </summary>
    public class WeightSelection : FrameworkElement
    {
        /// <summary>RequiredWeightProperty Dependency Property</summary>
        public static readonly DependencyProperty RequiredWeightProperty =
            DependencyProperty.RegisterAttached("RequiredWeight", typeof(double), typeof(WeightSelection),
                new UIPropertyMetadata(0.0, RequiredWeightChanged));

        /// <summary>
        /// Gets the RequiredWeight attached property that provides nominal value for selection of weights list
        /// </summary>
        public static double GetRequiredWeight(DependencyObject obj)
        {
            // Unset elements return the default 0.0, which HasRequiredWeightSet treats as "no
            // weight required".
            return (double)obj.GetValue(RequiredWeightProperty);
        }

        /// <summary>
        /// Sets the RequiredWeight attached property. This property holds a nominal value for selection of weights list
        /// </summary>
        public static void SetRequiredWeight(DependencyObject obj, double value)
        {
            obj.SetValue(RequiredWeightProperty, value);
        }

        /// <summary>
        /// The command receives the element itself, not the new weight, so it must read
        /// GetRequiredWeight to get the value.
        /// </summary>
        private static void RequiredWeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var command = GetRequiredWeightChangedCommand(d);
            // Without an attached command, a weight change has no effect.
            command?.Execute(d);
        }

        /// <summary>Returns whether the RequiredWeightProperty was set</summary>
        public static bool HasRequiredWeightSet(DependencyObject obj)
        {
            // Zero means unset, so a required weight of exactly 0 cannot be told apart from no
            // requirement.
            return !Extensions.AlmostEqual(GetRequiredWeight(obj), 0);
        }

        /// <summary>RequiredWeightChangedCommandProperty Dependency Property</summary>
        public static readonly DependencyProperty RequiredWeightChangedCommandProperty =
            DependencyProperty.Register(nameof(RequiredWeightChangedCommand), typeof(ICommand),
                typeof(WeightSelection), new PropertyMetadata(null));

        /// <summary>
        /// Gets the command that will be executed when the <see cref="RequiredWeightProperty"/> changes value.
        /// </summary>
        public static ICommand GetRequiredWeightChangedCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(RequiredWeightChangedCommandProperty);
        }

        /// <summary>
        /// Sets the command that will be executed when the <see cref="RequiredWeightProperty"/> changes value.
        /// </summary>
        public static void SetRequiredWeightChangedCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(RequiredWeightChangedCommandProperty, value);
        }

        /// <summary>
        /// Registered with Register rather than RegisterAttached, yet read and written on any
        /// element through the static accessors above.
        /// </summary>
        public ICommand RequiredWeightChangedCommand
        {
            get => (ICommand)GetValue(RequiredWeightChangedCommandProperty);
            set => SetValue(RequiredWeightChangedCommandProperty, value);
        }
    }
}
