/*
 * Adds optional lower and upper bounds to a nullable formatted view-model property, and clamps
 * values assigned through Value against them. Three flags pick which bounds apply:
 * ClipValueToMinMax enables both, and ClipValueToMin and ClipValueToMax enable one each. Every
 * flag and bound setter ignores an equal value, then raises property-changed and its own change
 * event. The flag setters also re-assign Value to itself, so the stored value is clamped again
 * under the new setting. The Minimum and Maximum setters do not do this, so a stored value stays
 * as it is until the next assignment.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{
	public class ComparableViewModelProperty<T> : FormattedViewModelProperty<T?>
	where T : struct, IComparable<T>
	{
		private readonly EventHandlerWeakEventSource _clipValueToMinMaxEventSource = new EventHandlerWeakEventSource();

		/// <summary>
		/// Defaults to true, so both bounds apply at once; the separate Min and Max flags default
		/// to false and add nothing while this one is on.
		/// </summary>
		private bool _clipValueToMinMax = true;

		public event EventHandler ClipValueToMinMaxChanged
		{
			add { _clipValueToMinMaxEventSource.Subscribe(value); }
			remove { _clipValueToMinMaxEventSource.Unsubscribe(value); }
		}

		public bool ClipValueToMinMax
		{
			get { return _clipValueToMinMax; }
			set
			{
				if (value == _clipValueToMinMax) return;

				_clipValueToMinMax = value;
				RaisePropertyChanged();
				_clipValueToMinMaxEventSource.Raise(this, new EventArgs());
				// Self-assignment sends the current value back through the clamping setter, for
				// example turning a stored 15 into 10 once clipping is enabled with Maximum 10.
				Value = Value;
			}
		}

		private readonly EventHandlerWeakEventSource _clipValueToMinEventSource = new EventHandlerWeakEventSource();

		private bool _clipValueToMin;

		public event EventHandler ClipValueToMinChanged
		{
			add { _clipValueToMinEventSource.Subscribe(value); }
			remove { _clipValueToMinEventSource.Unsubscribe(value); }
		}

		public bool ClipValueToMin
		{
			get { return _clipValueToMin; }
			set
			{
				if (value == _clipValueToMin) return;
				
				_clipValueToMin = value;
				RaisePropertyChanged();
				_clipValueToMinEventSource.Raise(this, new EventArgs());
				Value = Value;
			}
		}
        
		private readonly EventHandlerWeakEventSource _clipValueToMaxEventSource = new EventHandlerWeakEventSource();

		private bool _clipValueToMax;

		public event EventHandler ClipValueToMaxChanged
		{
			add { _clipValueToMaxEventSource.Subscribe(value); }
			remove { _clipValueToMaxEventSource.Unsubscribe(value); }
		}

		public bool ClipValueToMax
		{
			get { return _clipValueToMax; }
			set
			{
				if (value == _clipValueToMax) return;
                
				_clipValueToMax = value;
				RaisePropertyChanged();
				_clipValueToMaxEventSource.Raise(this, new EventArgs());
				Value = Value;
			}
		}

		/// <summary>
		/// A null Minimum means there is no lower bound, and the lower check is skipped.
		/// </summary>
		private T? _minimum;

		private readonly EventHandlerWeakEventSource _minimumChangedEventSource = new EventHandlerWeakEventSource();

		public event EventHandler MinimumChanged
		{
			add { _minimumChangedEventSource.Subscribe(value); }
			remove { _minimumChangedEventSource.Unsubscribe(value); }
		}

		public T? Minimum
		{
			get { return _minimum; }
			set
			{
				if (EqualityComparer<T?>.Default.Equals (value, _minimum)) return;

				_minimum = value;
				RaisePropertyChanged ();
				_minimumChangedEventSource.Raise (this, new EventArgs ());
			}
		}

		private readonly EventHandlerWeakEventSource _maximumChangedEventSource = new EventHandlerWeakEventSource();

		/// <summary>
		/// A null Maximum means there is no upper bound, and the upper check is skipped.
		/// </summary>
		private T? _maximum;

		public event EventHandler MaximumChanged
		{
			add { _maximumChangedEventSource.Subscribe(value); }
			remove { _maximumChangedEventSource.Unsubscribe(value); }
		}

		public T? Maximum
		{
			get { return _maximum; }
			set
			{
				if (EqualityComparer<T?>.Default.Equals (value, _maximum)) return;
                
				_maximum = value;
				RaisePropertyChanged ();
				_maximumChangedEventSource.Raise (this, new EventArgs ());
			}
		}

		public override T? Value
		{
			get { return base.Value; }
			set
			{
				// The lower bound is checked first, and an assignment ends at the first bound that
				// applies. With Minimum 0, Maximum 10 and clipping on, -5 stores 0, 15 stores 10
				// and 5 stores 5.
				if (ClipValueToMinMax || ClipValueToMin)
				{
					// When a minimum exists and lower clipping is on, a null value is replaced by
					// Minimum, so the property cannot become null.
					if (Minimum != null)
						if (value == null || Minimum.Value.CompareTo (value.Value) > 0)
						{
							base.Value = Minimum;
							return;
						}
				}

				if (ClipValueToMinMax || ClipValueToMax)
				{
					// Null skips the upper check, so with no minimum or no lower clipping a null
					// is stored as null.
					if (value != null)
						if (Maximum != null)
							if (Maximum.Value.CompareTo (value.Value) < 0)
							{
								base.Value = Maximum;
								return;
							}
				}

				base.Value = value;
			}
		}

		/// <summary>
		/// Both constructors default to TrackChanges and pass straight to the base class.
		/// </summary>
		public ComparableViewModelProperty(ViewModelPropertyOptions options = ViewModelPropertyOptions.TrackChanges) : base(options)
		{ }

		public ComparableViewModelProperty(T initialValue, ViewModelPropertyOptions options = ViewModelPropertyOptions.TrackChanges) : base(initialValue, options)
		{ }
	}
}
