/*
 * Handles the test-conditions command by loading the certificate model and setting the
 * certificate's test stages from SkipAsFoundTesting. When the command asks for a sensitivity
 * adjustment before as-found testing, it also records one built from the weight type and the note.
 * The work is done through the model's own ChangeStages and Tests methods.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Commands;
using PRIRONOR.Certificates.Shared.Domain;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Application.WeighingDevice.Commands.Handlers
{
    public class SetTestConditionsCommandHandler : IRequestHandler<SetWeighingDeviceTestConditionsCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public SetTestConditionsCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetWeighingDeviceTestConditionsCommand request, CancellationToken cancellationToken)
        {
            // A null command is rejected with an exception. TestConditions is read without a
            // check, and SetTestConditionsCmdValidator is where this code examines it.
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var certificateModel = await _certificateRepository.GetCertificateModel( cancellationToken ).ConfigureAwait( false );

            // Skipping as-found testing leaves only the As Left stage; otherwise both stages are
            // set, so every call overwrites the stage choice.
            certificateModel.ChangeStages( request.TestConditions.SkipAsFoundTesting ? CertificateStages.AsLeft : CertificateStages.Both );

            // The adjustment is written only when this flag is set. A false flag leaves any
            // adjustment already on Tests as it was, so this handler never clears one.
            if( request.TestConditions.ASensAdjPrioToAsFound )
            {
                // The adjustment takes just the weight type and the note from the command; the
                // other test conditions are not copied into it.
                certificateModel.Tests.SetPriorAsFoundAdjustment(new SensitivityAdjustmentModel( request.TestConditions.WeightType, request.TestConditions.Note ) );
            }

            return ValidationStateBuilder.Pure();
        }
    }
}
