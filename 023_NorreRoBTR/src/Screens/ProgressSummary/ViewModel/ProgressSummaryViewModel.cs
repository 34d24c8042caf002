using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using NorreRo.BTR.Services;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.BTR.Application.ProgressSummary.Models;
using PRIRONOR.Certificates.BTR.Application.ProgressSummary.Queries;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.BTR.Screens.ProgressSummary.ViewModel
{
    /// <summary>
    /// The devices of the certificate with the state of their tests. A device's basic test is run from here
    /// (weight sets, then its report); the summary is read again when it ends. The certificate moves on to the
    /// final screen only when every device's test is finished.
    /// </summary>
    public class ProgressSummaryViewModel : HubValidableWizardViewModel
    {
        private readonly IRequestCourier _courier;
        private readonly ITestWorkflowRunner _testWorkflowRunner;
        private readonly ProgressSummaryTranslations _translations;

        public ObservableCollection<DeviceTestPreviewDto> Devices { get; } = new ObservableCollection<DeviceTestPreviewDto>();
        public ViewModelProperty<bool> AllTestsFinished { get; } = new ViewModelProperty<bool>(false, ViewModelPropertyOptions.Default);
        private ICommand _startTestCommand;

        /// <summary>
        /// Created on first access: runs the basic test of the device it is given.
        /// </summary>
        public ICommand StartTestCommand =>
            _startTestCommand ??= new RelayAsyncCommand<DeviceTestPreviewDto>(device => StartTest(device, CancellationToken.None));

        public ProgressSummaryViewModel(ILogger logger,
            IRequestCourier courier,
            ITestWorkflowRunner testWorkflowRunner,
            ProgressSummaryTranslations translations)
            : base(logger, translations)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _testWorkflowRunner = testWorkflowRunner ?? throw new ArgumentNullException(nameof(testWorkflowRunner));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
        }

        protected override Task Init(CancellationToken cancellationToken)
        {
            return LoadDevices(cancellationToken);
        }

        public async Task StartTest(DeviceTestPreviewDto device, CancellationToken cancellationToken)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            await _testWorkflowRunner.ShowBasicTest(device.DeviceId, cancellationToken).ConfigureAwait(true);
            await LoadDevices(cancellationToken).ConfigureAwait(true);
        }

        private async Task<Result<DevicesOverviewResponse, IValidationState>> LoadDevices(CancellationToken cancellationToken)
        {
            var overview = await _courier.Send(new GetDevicesWithTestsOverviewQuery(), cancellationToken).ConfigureAwait(true);
            RegisterNotifiedResult(overview);
            if (overview.IsSuccess)
            {
                Devices.Clear();
                foreach (var device in overview.Value.Devices)
                {
                    Devices.Add(device);
                }

                AllTestsFinished.Value = overview.Value.AllTestsFinished && Devices.Any();
            }

            return overview;
        }

        /// <summary>
        /// The summary is read again, so a test finished meanwhile counts; with a device still under test the
        /// certificate stays here.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            var overview = await LoadDevices(cancellationToken).ConfigureAwait(true);
            if (overview.IsSuccess && !AllTestsFinished.Value)
            {
                RegisterNotifiedResult(ValidationStateBuilder.Zero<bool>().AppendError(
                    ValidationError.Error(nameof(AllTestsFinished), _translations.AllTestsMustBeFinished)));
            }

            return AllTestsFinished.Value;
        }
    }
}
