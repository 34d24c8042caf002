using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using NorreRo.BTR.Workflow.Tests;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.BTR.Screens.Basic.ViewModel
{
    /// <summary>
    /// The basic test report of one device: its location, the test conditions, the test points with their loads,
    /// the as-found/as-left indications and the remarks. Accepting finishes the device's test; abandoning removes
    /// the device from the certificate.
    /// </summary>
    public class BasicTestViewModel : HubValidableWizardViewModel, IAbandonableWizardViewModel
    {
        private readonly IScreenElementFactory _screenElementFactory;
        private readonly IRequestCourier _courier;
        private readonly IWorkflowStateHook _workflowStateHook;
        private DeviceId _deviceId;
        private bool _isDisposed;

        public BasicTestDeviceLocationViewModel DeviceLocation { get; }
        public BasicTestConditionsViewModel TestConditions { get; }
        public BasicTestSetupViewModel TestSetup { get; }
        public BasicTestExecutionViewModel TestExecution { get; }
        public ViewModelPropertyEx<string> Remarks { get; }
        public ViewModelProperty<bool> CanBeAbandoned { get; } = new ViewModelProperty<bool>(true, ViewModelPropertyOptions.Default);

        public BasicTestViewModel(ILogger logger,
            IScreenElementFactory screenElementFactory,
            IRequestCourier courier,
            IWorkflowStateHook workflowStateHook,
            BasicTranslations translations)
            : base(logger, translations)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));

            DeviceLocation = screenElementFactory.CreateElement<BasicTestDeviceLocationViewModel>("DEVICE-LOCATION-ELEMENT");
            TestConditions = screenElementFactory.CreateElement<BasicTestConditionsViewModel>(Names.Screen.BasicElements.TestResults);
            TestSetup = screenElementFactory.CreateElement<BasicTestSetupViewModel>(Names.Screen.BasicElements.TestSetup);
            TestExecution = screenElementFactory.CreateElement<BasicTestExecutionViewModel>(Names.Screen.BasicElements.TestExecution);
            Remarks = new ViewModelPropertyEx<string>(nameof(Remarks), translations);

            AddValidables(new IValidable[] { DeviceLocation, TestConditions, TestSetup, TestExecution, Remarks });
        }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            _deviceId = _workflowStateHook.GetState<DeviceTestWorkflowState>().DeviceId;

            await DeviceLocation.Initialize(cancellationToken).ConfigureAwait(true);
            await TestConditions.Initialize(cancellationToken).ConfigureAwait(true);
            await TestSetup.Initialize(cancellationToken).ConfigureAwait(true);
            await TestExecution.Initialize(cancellationToken).ConfigureAwait(true);
            // the reading rows follow the points the setup's count gives, as its setup rows do
            TestSetup.NumberOfPoints.AfterChange += NumberOfPointsAfterChange;

            // The stored remarks are loaded before the change handler is attached, so loading them sends nothing.
            Remarks.RegisterValidatedResult(await _courier.Send(new GetRemarksQuery(_deviceId), cancellationToken).ConfigureAwait(true));
            Remarks.AfterChange += RemarksAfterChange;
        }

        private async void NumberOfPointsAfterChange(object sender, AfterChangeEventArgs e)
        {
            await TestExecution.InitializeIndications(CancellationToken.None).ConfigureAwait(true);
        }

        private async void RemarksAfterChange(object sender, AfterChangeEventArgs e)
        {
            await SendRemarks(CancellationToken.None).ConfigureAwait(true);
        }

        private async Task<bool> SendRemarks(CancellationToken cancellationToken)
        {
            var result = await _courier.Send(new SetRemarksCommand(new BasicTestRemarksCandidate { DeviceId = _deviceId, Remarks = Remarks.Value }), cancellationToken)
                .ConfigureAwait(true);
            return Remarks.RegisterValidatedResult(result);
        }

        /// <summary>
        /// The elements save what they hold, the remarks are stored, and the device's test is finished.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            var saved = await DeviceLocation.Save(cancellationToken).ConfigureAwait(true)
                        & await TestConditions.Save(cancellationToken).ConfigureAwait(true)
                        & await TestSetup.Save(cancellationToken).ConfigureAwait(true)
                        & await TestExecution.Save(cancellationToken).ConfigureAwait(true)
                        & await SendRemarks(cancellationToken).ConfigureAwait(true);
            if (!saved)
            {
                return false;
            }

            var finished = await _courier.Send(new FinishBasicTestCommand { Finish = new BasicTestFinishCandidate { DeviceId = _deviceId } }, cancellationToken)
                .ConfigureAwait(true);
            RegisterNotifiedResult(finished);
            return finished.IsSuccess;
        }

        public async Task<bool> Abandon(CancellationToken cancellationToken)
        {
            var result = await _courier.Send(new AbandonDeviceCommand { Device = new RemoveWeighingDeviceCandidate { DeviceId = _deviceId } }, cancellationToken)
                .ConfigureAwait(true);
            RegisterNotifiedResult(result);
            return result.IsSuccess;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    Remarks.AfterChange -= RemarksAfterChange;
                    TestSetup.NumberOfPoints.AfterChange -= NumberOfPointsAfterChange;
                    RemoveValidables(new IValidable[] { DeviceLocation, TestConditions, TestSetup, TestExecution, Remarks });
                    _screenElementFactory.ReleaseElement(DeviceLocation);
                    _screenElementFactory.ReleaseElement(TestConditions);
                    _screenElementFactory.ReleaseElement(TestSetup);
                    _screenElementFactory.ReleaseElement(TestExecution);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
