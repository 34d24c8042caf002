using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateArticleCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetArticleCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetNoEccentricityTestReasons;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.ScreenElements.ViewModel
{
    /// <summary>
    /// The certificate remark of the dynamic test loads: a reason from the offered list with an
    /// explanation. Initialize loads the reasons and the stored remark; Save stores the remark.
    /// </summary>
    public sealed class ArticleCertificateRemarksElementViewModel : HubValidableModel, IScreenElement
    {
        private readonly IRequestCourier _courier;

        public ArticleCertificateRemarksElementViewModel(ILogger logger, IRequestCourier requestCourier)
            : base(logger)
        {
            _courier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
        }

        public ObservableCollection<string> Reasons { get; } = new ObservableCollection<string>();

        public ViewModelProperty<string> Reason { get; } = new ViewModelProperty<string>();

        public ViewModelProperty<string> ReasonExplanation { get; } = new ViewModelProperty<string>();

        public ViewModelProperty<bool> OpenRemarksDisabled { get; } = new ViewModelProperty<bool>();

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            var reasons = await _courier.Send(new GetNoEccentricityTestReasonsQuery(), cancellationToken).ConfigureAwait(false);
            if (reasons.IsSuccess)
            {
                Reasons.Clear();
                foreach (var reason in reasons.Value.Reasons ?? Enumerable.Empty<PRIRONOR.Certificates.Shared.Types.Lockable<string>>())
                {
                    Reasons.Add(reason.Value);
                }
                OpenRemarksDisabled.SetValue(reasons.Value.OpenRemarksDisabled);
            }

            var remarks = await _courier.Send(new GetArticleCertificateRemarksQuery(), cancellationToken).ConfigureAwait(false);
            if (remarks.IsSuccess && remarks.Value != null)
            {
                Reason.SetValue(remarks.Value.Reason);
                ReasonExplanation.SetValue(remarks.Value.ReasonExplanation);
            }
        }

        /// <summary>True when the remark was stored.</summary>
        public async Task<bool> Save(CancellationToken cancellationToken = default)
        {
            var dto = new ArticleCertificateRemarksDto { Reason = Reason.Value, ReasonExplanation = ReasonExplanation.Value };
            var result = await _courier.Send(new AddOrUpdateArticleCertificateRemarksCommand(dto), cancellationToken).ConfigureAwait(false);
            return result.IsSuccess;
        }
    }
}
