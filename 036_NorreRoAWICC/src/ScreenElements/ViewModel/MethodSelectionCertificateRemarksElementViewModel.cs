using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CreateMethodSelectionsCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetCertificateRemarksReasons;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetMathodSelectionCertificateRemarks;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.ScreenElements.ViewModel
{
    /// <summary>
    /// The certificate remarks of the method selection: why the eccentricity or reproducibility
    /// test is left out and why not all conveyors are selected, each a reason from the offered
    /// list with an explanation. Initialize loads the reasons and the stored remarks; Save stores
    /// the remarks.
    /// </summary>
    public sealed class MethodSelectionCertificateRemarksElementViewModel : HubValidableModel, IScreenElement
    {
        private readonly IRequestCourier _courier;

        public MethodSelectionCertificateRemarksElementViewModel(ILogger logger, IRequestCourier requestCourier)
            : base(logger)
        {
            _courier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
        }

        public ObservableCollection<string> EccentricityReasons { get; } = new ObservableCollection<string>();
        public ObservableCollection<string> ReproducibilityReasons { get; } = new ObservableCollection<string>();
        public ObservableCollection<string> NotAllConveyorsSelectedReasons { get; } = new ObservableCollection<string>();

        public ViewModelProperty<string> EccentricityTestReason { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> EccentricityTestReasonExplanation { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> ReproducibilityTestReason { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> ReproducibilityTestReasonExplanation { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> NotAllConveyorsSelectedReason { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> NotAllConveyorsSelectedReasonExplanation { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<bool> OpenRemarksDisabled { get; } = new ViewModelProperty<bool>();

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            var reasons = await _courier.Send(new GetCertificateRemarksReasonsQuery(), cancellationToken).ConfigureAwait(false);
            if (reasons.IsSuccess)
            {
                Fill(EccentricityReasons, reasons.Value.NoEccentricityTestReasons);
                Fill(ReproducibilityReasons, reasons.Value.NoReproducibilityTestReason);
                Fill(NotAllConveyorsSelectedReasons, reasons.Value.NoAllConveyorsSelectedReasons);
                OpenRemarksDisabled.SetValue(reasons.Value.OpenRemarksDisabled);
            }

            var remarks = await _courier.Send(new GetMethodSelectionCertificateRemarksQuery(), cancellationToken).ConfigureAwait(false);
            if (remarks.IsSuccess && remarks.Value != null)
            {
                EccentricityTestReason.SetValue(remarks.Value.EccentricityTestReason);
                EccentricityTestReasonExplanation.SetValue(remarks.Value.EccentricityTestReasonExplanation);
                ReproducibilityTestReason.SetValue(remarks.Value.ReproducibilityTestReason);
                ReproducibilityTestReasonExplanation.SetValue(remarks.Value.ReproducibilityTestReasonExplanation);
                NotAllConveyorsSelectedReason.SetValue(remarks.Value.NotAllConveyorsSelectedReason);
                NotAllConveyorsSelectedReasonExplanation.SetValue(remarks.Value.NotAllConveyorsSelectedReasonExplanation);
            }
        }

        /// <summary>True when the remarks were stored.</summary>
        public async Task<bool> Save(CancellationToken cancellationToken = default)
        {
            var dto = new MethodSelectionCertificateRemarksDto
            {
                EccentricityTestReason = EccentricityTestReason.Value,
                EccentricityTestReasonExplanation = EccentricityTestReasonExplanation.Value,
                ReproducibilityTestReason = ReproducibilityTestReason.Value,
                ReproducibilityTestReasonExplanation = ReproducibilityTestReasonExplanation.Value,
                NotAllConveyorsSelectedReason = NotAllConveyorsSelectedReason.Value,
                NotAllConveyorsSelectedReasonExplanation = NotAllConveyorsSelectedReasonExplanation.Value,
                OpenRemarksDisabled = OpenRemarksDisabled.Value
            };
            var result = await _courier.Send(new CreateMethodSelectionsCertificateRemarksCommand(dto), cancellationToken).ConfigureAwait(false);
            return result.IsSuccess;
        }

        private static void Fill(ObservableCollection<string> target, IEnumerable<Lockable<string>> reasons)
        {
            target.Clear();
            foreach (var reason in reasons ?? Enumerable.Empty<Lockable<string>>())
            {
                target.Add(reason.Value);
            }
        }
    }
}
