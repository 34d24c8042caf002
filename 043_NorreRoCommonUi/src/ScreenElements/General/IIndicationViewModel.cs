using System;
using System.Threading.Tasks;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.ScreenElements.General
{
	/// <summary>
	/// An indication row; the screen that removes one disposes it (every indication is a view
	/// model, which is disposable).
	/// </summary>
	public interface IIndicationViewModel : IIndicationReadingViewModel, IValidable<decimal?>, IDisposable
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
