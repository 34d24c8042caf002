/*
 * Exposes RequiredWeight as an attached double. When it changes, a command stored on the same
 * object runs, with that object as the parameter. The default weight of zero counts as not set.
 */
using System.Windows;
using System.Windows.Input;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.Common
{
	public class WeightSelection : FrameworkElement
	{
       public static readonly DependencyProperty RequiredWeightProperty =
               DependencyProperty.RegisterAttached("RequiredWeight", typeof(double), typeof(WeightSelection), new UIPropertyMetadata(0.0, RequiredWeightChanged));

		public static double GetRequiredWeight(DependencyObject obj)
		{
			return (double)obj.GetValue(RequiredWeightProperty);
		}

		public static void SetRequiredWeight(DependencyObject obj, double value)
		{
			obj.SetValue(RequiredWeightProperty, value);

		}

		/// <summary>
		/// WPF calls this only when the value actually changes. If no command is set on d at that
		/// moment, the change goes unreported.
		/// </summary>
		static void RequiredWeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var command = GetRequiredWeightChangedCommand(d);
			command?.Execute(d);
		}

		public static bool HasRequiredWeightSet(DependencyObject obj)
		{
			// Any weight AlmostEqual to 0 counts as unset.
			return !GetRequiredWeight(obj).AlmostEqual(0);
		}

		/// <summary>
		/// Registered as a plain property of WeightSelection, yet the static accessors read and
		/// write it on any DependencyObject.
		/// </summary>
		public static readonly DependencyProperty RequiredWeightChangedCommandProperty =
			DependencyProperty.Register("RequiredWeightChangedCommand",
				typeof(ICommand), typeof(WeightSelection), new PropertyMetadata(null));

		public ICommand RequiredWeightChangedCommand
		{
			get { return (ICommand)GetValue(RequiredWeightChangedCommandProperty); }
			set { SetValue(RequiredWeightChangedCommandProperty, value); }
		}

		public static ICommand GetRequiredWeightChangedCommand(DependencyObject obj)
		{
			return (ICommand)obj.GetValue(RequiredWeightChangedCommandProperty);
		}

		public static void SetRequiredWeightChangedCommand(DependencyObject obj, ICommand value)
		{
			obj.SetValue(RequiredWeightChangedCommandProperty, value);
		}
	}
}
