/*
 * Declares the contract for one article's calibration view model. It exposes the article's id,
 * name and read-only flag, and has asynchronous initialize, set-target, accept and cancel
 * operations. A factory builds each instance from an article DTO, the device's units of measure
 * and a calibration target.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel
{
    public interface IArticleCalibrationViewModel : IDisposable, IValidable, IChangeableElement
    {
        string ArticleId { get; }

        string ArticleName { get; }

        bool IsReadOnly { get; }

        Task Initialize(CancellationToken cancellationToken);

        Task SetCalibrationTarget(DTLCTarget dtlcTarget, CancellationToken cancellationToken);

        Task AcceptChanges(CancellationToken cancellationToken);

        Task CancelChanges(CancellationToken cancellationToken);
    }

    public interface IArticleCalibrationViewModelFactory
    {
        /// <summary>
        /// Creation is asynchronous and takes a cancellation token along with the three inputs.
        /// </summary>
        Task<IArticleCalibrationViewModel> CreateViewModel(ArticleDto articleDto, DeviceUomInfo unitsOfMeasure,
            DTLCTarget dtlcTarget, CancellationToken cancellationToken);
    }
}
