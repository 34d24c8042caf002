using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.ScreenElements.General
{
	/// <summary>
	///  An interface to be implemented by the models created for the IndicationStorageViewModel class, and their inheritors.
	/// </summary>
	public interface IIndicationReadingViewModel : IIndicationFieldViewModel<NumericViewModelPropertyEx<decimal>, MassUnitOfMeasure>
	{
		/// <summary>
		///  The id of the testing reading.
		/// </summary>
		TestReadingId Id { get; }

		/// <summary>
		/// Re-reads the indication value. The token lets the caller abandon a slow device read.
		/// </summary>
		Task RefreshIndication(CancellationToken cancellationToken);

		/// <summary>
		/// Initializes the indication element, retrieves the indication if needed
		/// </summary>
		Task Initialize(CancellationToken cancellationToken);
	}
}
