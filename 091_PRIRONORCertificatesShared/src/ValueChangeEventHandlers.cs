/*
 * Event argument types that carry one typed value, with extensions to wrap any value in either
 * type. ValueChangingEventArgs also has a settable Cancel flag, which starts as false.
 */
using System;

namespace PRIRONOR.Certificates.Shared
{
	public static class ValueChangedExtensions
	{
		public static ValueChangedEventArgs<T> CreateChangedEventArgs<T>(this T value)
		{
			return new ValueChangedEventArgs<T>(value);
		}
	}

	public class ValueChangedEventArgs<T>: EventArgs
	{
		public T Value { get; }

		public ValueChangedEventArgs(T value)
		{
			Value = value;
		}
	}

	public static class ValueChangingExtensions
	{
		public static ValueChangingEventArgs<T> CreateChangingEventArgs<T>(this T value)
		{
			return new ValueChangingEventArgs<T>(value);
		}
	}

	public class ValueChangingEventArgs<T>: EventArgs
	{
		public T Value { get; }

		public bool Cancel { get; set; }

		public ValueChangingEventArgs(T value)
		{
			Value = value;
		}
	}
}
