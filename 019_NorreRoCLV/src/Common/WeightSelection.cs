/*
 * Defines two attached properties for WPF elements: a required weight and a command. When the
 * weight's value changes on an element, the change callback looks up the command attached to that
 * same element and executes it with the element as its parameter. The command must therefore be
 * set before the weight changes; if no command is set, the change triggers nothing.
 */
using PRIRONOR.Certificates.Common.Utils;
using System.Windows;
using System.Windows.Input;

namespace NorreRo.CLV.Common {
    public class WeightSelection : FrameworkElement {
        /// <summary>
        /// The default is 0.0. Assigning the current value again raises no change callback.
        /// </summary>
        public static readonly DependencyProperty RequiredWeightProperty =
            DependencyProperty.RegisterAttached("RequiredWeight", typeof(double), typeof(WeightSelection),
            new UIPropertyMetadata(0.0, RequiredWeightChanged));

        public static double GetRequiredWeight(DependencyObject obj) {
            return (double)obj.GetValue(RequiredWeightProperty);
        }

        public static void SetRequiredWeight(DependencyObject obj, double value) {
            obj.SetValue(RequiredWeightProperty, value);
        }

        private static void RequiredWeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var _RequiredWeightChangedCommand = GetRequiredWeightChangedCommand(d);
            // Execute is called without first asking CanExecute.
            _RequiredWeightChangedCommand?.Execute(d);
        }

        /// <summary>
        /// A weight at or near the registered default of 0.0 reads as not set.
        /// </summary>
        public static bool HasRequiredWeightSet(DependencyObject obj) {
            return !GetRequiredWeight(obj).AlmostEqual(0.0);
        }

        public static readonly DependencyProperty RequiredWeightChangedCommandProperty =
            DependencyProperty.Register(nameof(RequiredWeightChangedCommand), typeof(ICommand), typeof(WeightSelection), new PropertyMetadata(null));

        public static ICommand GetRequiredWeightChangedCommand(DependencyObject obj) {
            return (ICommand)obj.GetValue(RequiredWeightChangedCommandProperty);
        }

        public static void SetRequiredWeightChangedCommand(DependencyObject obj, ICommand value) {
            obj.SetValue(RequiredWeightChangedCommandProperty, value);
        }

        public ICommand RequiredWeightChangedCommand {
            get { return (ICommand)GetValue(RequiredWeightChangedCommandProperty); }
            set { SetValue(RequiredWeightChangedCommandProperty, value); }
        }
    }
}
