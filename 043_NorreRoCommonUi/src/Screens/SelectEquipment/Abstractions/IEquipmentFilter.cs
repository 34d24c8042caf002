using System;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.SelectEquipment.Abstractions
{
	/// <summary>
	/// Provide filtering alorithm.
	/// </summary>
	public interface IEquipmentFilter: IDisposable
	{
		/// <summary>
		/// Test object for filter match.
		/// </summary>
		/// <param name="obj">Object to test.</param>
		/// <returns>True if object is match to filter, else false.</returns>
		Boolean IsMatch(Object obj);

		/// <summary>
		/// Raised when filter value changed.
		/// </summary>
		event EventHandler<AfterChangeEventArgs> OnFilterChanged;

		/// <summary>
		/// Wires up appropriate value handlers.
		/// </summary>
		void Setup();
	}
}
