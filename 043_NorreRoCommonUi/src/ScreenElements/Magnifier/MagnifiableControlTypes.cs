/*
 * Lists the up-down control types, over nullable decimal, double and int from two namespaces,
 * inside which the focus magnifier searches for a TextBox.
 */
using System;
using Microsoft.Windows.Controls.Primitives;

namespace NorreRo.CommonUi.ScreenElements.Magnifier
{
	internal static class MagnifiableControlTypes
	{
		/// <summary>
		/// Built on first read, then the same array is returned every time.
		/// </summary>
		private static readonly Lazy<Type[]> _types = new Lazy<Type[]>(() => new Type[] 
		{
			typeof(UpDownBase<decimal?>),
			typeof (UpDownBase<double?>),
			typeof (UpDownBase<int?>),

			typeof (Xceed.Wpf.Toolkit.Primitives.UpDownBase<decimal?>),
			typeof (Xceed.Wpf.Toolkit.Primitives.UpDownBase<double?>),
			typeof (Xceed.Wpf.Toolkit.Primitives.UpDownBase<int?>)
		});

		public static Type[] Types => _types.Value;
	}
}
