/*
 * A MediatR request with no response value that carries, for one certificate stage, the setup data
 * of the repeatability, eccentricity, sensitivity and linearity tests together with a flag per
 * test. All properties are init-only, so a sender fills them in the object initializer and they
 * cannot be changed afterwards.
 */
using System.Collections.Generic;
using AutoMapper;
using CSharpFunctionalExtensions;
using FluentValidation;
using MediatR;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Application.TestMethods.Commands
{
    public class SetTestMethodsCommand : IRequest
    {
        public CertificateStage Stage { get; init; }
        /// <summary>
        /// Repeatability takes a collection of setups, while the other three tests each take a
        /// single setup object.
        /// </summary>
        public IReadOnlyCollection<RepeatabilityTestSetupDto> RepeatabilityTests { get; init; }
        public EccentricityTestSetupDto EccentricityTest { get; init; }
        public SensitivityTestSetupDto SensitivityTest { get; init; }
        public LinearityTestSetupDto LinearityTest { get; init; }
        /// <summary>
        /// Each flag is a plain bool kept apart from its setup property, so nothing in this type
        /// ties a flag to whether the matching setup is set.
        /// </summary>
        public bool ExecuteRepeatability { get; init; }
        public bool ExecuteEccentricity { get; init; }
        public bool ExecuteSensitivity { get; init; }
        public bool ExecuteLinearity { get; init; }
    }
}
