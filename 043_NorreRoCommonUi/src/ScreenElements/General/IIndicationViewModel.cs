using System;
using System.Threading.Tasks;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.ScreenElements.General
{
	/// <inheritdoc/>
	public interface IIndicationViewModel : IIndicationReadingViewModel, IValidable<decimal?>
	{
		/// <summary>
		/// Turns editing of the indication on or off.
		/// </summary>
		void SetReadonly(Boolean isReadonly);

		/// <summary>
		/// Stores the current indication. The token allows the save to be cancelled.
		/// </summary>
		Task Save(System.Threading.CancellationToken cancellationToken);
	}
}
