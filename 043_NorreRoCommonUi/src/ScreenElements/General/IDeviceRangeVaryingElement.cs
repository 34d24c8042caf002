using System;
using System.Windows.Input;

namespace NorreRo.CommonUi.ScreenElements.General
{
	/// <summary>
	///  an interface for models with this functionality.
	/// </summary>
	public interface IDeviceRangeVaryingElement
	{
		/// <summary>
		///  the command to be triggered when the device range in the model should be increased
		/// </summary>
		ICommand IncreaseRangeCommand { get; }

		/// <summary>
		/// 		a predicate to determine whether the adding of a new range is possible
		/// </summary>
		/// <returns> true if range increase is possible, else false.</returns>
		Boolean CanIncreaseRange();

		/// <summary>
		///  the command to be triggered when the device range in the model should be decreased
		/// </summary>
		ICommand DecreaseRangeCommand { get; }

		/// <summary>
		/// 		a predicate to determine whether reducing of an existing range is possible
		/// </summary>
		/// <returns> true if range decrease is possible, else false.</returns>
		Boolean CanDecreaseRange();
	}
}
