/*
 * EventArgs type carrying one typed value, plus an extension that wraps any value in it.
 */
using System;

namespace PRIRONOR.Certificates.Shared
{
	public static class GenericEventArgsExtensions
	{
		public static GenericEventArgs<T> CreateGenericEventArgs<T>(this T arg)
		{
			return new GenericEventArgs<T>(arg);
		}
	}

	public class GenericEventArgs<T>: EventArgs
	{
		public T Argument { get; }

		public GenericEventArgs(T arg)
		{
			Argument = arg;
		}
	}
}
