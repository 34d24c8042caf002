/*
 * Holds three yes/no ambient-condition flags for the final screen as hub-bound view-model
 * properties, and copies their current values into an OptionalRemarksDto on demand. The
 * constructor builds each property with the shared translation object, CreateDto reads the values
 * at call time, and the screen's Save step completes with true without doing any further work.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Dtos;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Threading;
using System.Threading.Tasks;


namespace NorreRo.AWICC.Screens.FinalScreen.ViewModel
{
    /// <summary>
    /// Final Screen: AWICC Optional Remarks
    /// </summary>
    public sealed class FinalScreenOptionalRemarksViewModel : HubValidableModel, IScreenElement
    {
        private readonly IRequestCourier _courier;

        public ViewModelPropertyEx<bool> AmbientConditionNone { get; }

        public ViewModelPropertyEx<bool> AmbientConditionAirDrafts { get; }

        public ViewModelPropertyEx<bool> AmbientConditionUnstableStructure { get; }

        public FinalScreenOptionalRemarksViewModel(ILogger logger, FinalScreenOptionalRemarksTranslations translation,
                                           IRequestCourier requestCourier)
            : base(logger, translation)
        {
            // A null courier stops construction at once with ArgumentNullException.
            _courier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));

            // Each property is keyed by its own member name, so renaming a property also changes
            // the key handed to the translation object.
            AmbientConditionUnstableStructure = new ViewModelPropertyEx<bool>(nameof(AmbientConditionUnstableStructure), translation, ViewModelPropertyOptions.Hub);
            AmbientConditionAirDrafts = new ViewModelPropertyEx<bool>(nameof(AmbientConditionAirDrafts), translation, ViewModelPropertyOptions.Hub);
            AmbientConditionNone = new ViewModelPropertyEx<bool>(nameof(AmbientConditionNone), translation, ViewModelPropertyOptions.Hub);
        }

        public OptionalRemarksDto CreateDto()
        {
            // The values are read when this is called, so later edits to the properties do not
            // reach an already created DTO.
            return new OptionalRemarksDto
            {
                AmbientConditionAirDrafts = AmbientConditionAirDrafts.Value,
                AmbientConditionNone = AmbientConditionNone.Value,
                AmbientConditionUnstableStructure = AmbientConditionUnstableStructure.Value
            };
        }

        Task<bool> IScreenElement.Save(CancellationToken cancellationToken)
        {
            // An already completed task with true is returned, so saving this element never waits
            // and never reports failure.
            return Task.FromResult(true);
        }
    }
}
