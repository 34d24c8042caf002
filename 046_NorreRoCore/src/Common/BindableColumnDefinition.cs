/*
 * Lets a grid column definition mirror a list view's GridViewColumn. Setting BoundTo copies the
 * column's ActualWidth into Width and subscribes to the column's PropertyChanged, so later width
 * changes are copied too. A HideableGridViewColumn also contributes its visibility, giving a width
 * of 0 while hidden.
 */
namespace NorreRo.Core.Common
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>Used for binding widths of <see cref="ColumnDefinition"/> with <see cref="GridViewColumn"/> of listview.</summary>
	public class BindableColumnDefinition : ColumnDefinition
	{
		/// <summary>Property that may be set on this to make sure that the width follows another controls width when loaded.</summary>
		public Control BoundTo
		{
			get { return (Control)GetValue(BoundToProperty); }
			set { SetValue(BoundToProperty, value); }
		}

		/// <summary>The path to the property that should be bound.</summary>
		public static readonly DependencyProperty BoundToProperty =
			DependencyProperty.RegisterAttached("BoundTo", typeof(DependencyObject), typeof(BindableColumnDefinition),
				new UIPropertyMetadata(null, BoundToChanged));

		private static void BoundToChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is BindableColumnDefinition def))
				return;

			def.ChangeBinding(e.OldValue, e.NewValue);
		}

		private void ChangeBinding(object oldValue, object newValue)
		{
			// Unsubscribing from the previous column stops it from driving this Width after
			// BoundTo changes.
			if (oldValue != null && oldValue is GridViewColumn column)
				((INotifyPropertyChanged)column).PropertyChanged -= OnPropertyChanged;

			// The hideable case is tested first. A visible column 120 wide gives a Width of 120; a
			// hidden one gives 0.
			if (newValue != null && newValue is HideableGridViewColumn hideableGridViewColumn)
			{
				this.Width = hideableGridViewColumn.IsVisible ? new GridLength(hideableGridViewColumn.ActualWidth) : new GridLength(0); 
				((INotifyPropertyChanged) hideableGridViewColumn).PropertyChanged += OnPropertyChanged;
			}
			else if (newValue != null && newValue is GridViewColumn gridViewColumn)
			{
				((INotifyPropertyChanged)gridViewColumn).PropertyChanged += OnPropertyChanged;
				this.Width = new GridLength(gridViewColumn.ActualWidth);
			}
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Both checks run for the same event, but each acts only on its own property name,
			// compared while ignoring case.
			if (e.PropertyName.Equals("ActualWidth", StringComparison.InvariantCultureIgnoreCase) && sender is GridViewColumn column)
			{
				this.Width = new GridLength(column.ActualWidth);
			}

			// A visibility change reapplies the same rule used when the column was first bound.
			if (e.PropertyName.Equals("IsVisible", StringComparison.InvariantCultureIgnoreCase) && sender is HideableGridViewColumn hideableGridViewColumn)
			{
				this.Width = hideableGridViewColumn.IsVisible ? new GridLength(hideableGridViewColumn.ActualWidth) : new GridLength(0);
			}
		}
	}
}
