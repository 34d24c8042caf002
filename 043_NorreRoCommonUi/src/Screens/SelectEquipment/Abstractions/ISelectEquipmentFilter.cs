using System;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Screens.SelectEquipment.Abstractions
{
	/// <summary>
	/// Provide filtering alorithm.
	/// </summary>
	public interface ISelectEquipmentFilter : IDisposable
	{
		/// <summary>
		/// Gets a serial number filter value.
		/// </summary>
		ViewModelProperty<String> SerialNumberFilter { get; }

		/// <summary>
		/// Test object for filter match.
		/// </summary>
		/// <param name="obj">Object to test.</param>
		/// <returns>True if object is match to filter, else false.</returns>
		Boolean IsSatisfiedBy(Object obj);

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
