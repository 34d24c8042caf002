/*
 * Checks the weight sets chosen for a test against the device from the repository and throws
 * DomainValidationException at the first failure. Only sets flagged Used count. The weight system
 * comes from the device's unit, and precision comes from the finest range's readability. The first
 * used set's type decides the cmv rule for ASTM and the list of allowed classes. Each used set is
 * then checked for weight system, a minimum class set by precision, and membership in that class
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using ValidationExtensions = PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent.ValidationExtensions;
using GeneralExtender = PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent.GeneralExtender;

namespace PRIRONOR.Certificates.EP.Domain.Validators.Impl
{
    public class WeightSetUsageValidator : IModelValidator<(List<WeightSetUsageObject> weights, bool cmv)>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;

        public WeightSetUsageValidator(IWeighingDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        public async Task<Result<Unit, IValidationState>> Validate((List<WeightSetUsageObject> weights, bool cmv) entity, CancellationToken cancellationToken)
        {
            // The tuple is a value type, so only its list can be null.
            if (entity.weights == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // The used[0] read below relies on this filtered list having at least one entry.
            List<WeightSetUsageObject> used = ValidationExtensions
                .RequireArgument(entity.weights.Where(e => e.Used), "weights")
                .NotNullOrEmpty()
                .Value
                .ToList();

            var deviceModel = await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);
            WeightSystem system = deviceModel.WeighingUnitOfMeasure.System();

            var finestRange = deviceModel.GetDeviceFinestRangeByReadability();
            var finestRangeRead = finestRange.Readability;
            var precision = finestRangeRead.Precision;

            // A device whose readability precision is 6 or 7 must be validated with cmv set to
            // true.
            if (precision >= 6 && precision <= 7 && !entity.cmv)
            {
                throw new DomainValidationException("Cmv is not mandatory for device with precision between 6 and 7");
            }

            // Only the first used set's type is read here, so the cmv rule and the allowed classes
            // follow that set even if later sets have other types.
            WeightSetType weightSetType = used[0].WeightSet.Type;

            if (weightSetType == WeightSetType.ASTM && entity.cmv)
            {
                throw new DomainValidationException("Cmv is not allowed for NTST weights");
            }

            // The allowed classes are built once, before the loop, for every set to be checked
            // against.
            WeightSetClass[] allowedClasses = WeightSetClasses.GetClassesForType(weightSetType).ToArray();

            foreach (WeightSetUsageObject weigthUsage in used)
            {
                if (!weigthUsage.WeightSet.Type.IsValidForSystem(system))
                {
                    throw new DomainValidationException($"Device allows only {system} weight sets");
                }

                // Precision 6–7 needs OIML E2 or ASTM Astm1 or better, and precision 4–5 needs
                // OIML F1 or ASTM Astm4 or better; any other precision or set type has no minimum
                // here. For example, a precision 5 device with an OIML set below F1 throws.
                switch (weigthUsage.WeightSet.Type)
                {
                    case WeightSetType.OIML:
                        if (precision >= 6 && precision <= 7 && !WeightSetClasses.IsBetterOrEqualThan(weigthUsage.WeightSet.Class, WeightSetClass.E2))
                        {
                            throw new DomainValidationException("Class E2 or better is necessary");
                        }

                        if (precision >= 4 && precision <= 5 && !WeightSetClasses.IsBetterOrEqualThan(weigthUsage.WeightSet.Class, WeightSetClass.F1))
                        {
                            throw new DomainValidationException("Class F1 or better is necessary");
                        }

                        break;
                    case WeightSetType.ASTM:
                        if (precision >= 6 && precision <= 7 && !WeightSetClasses.IsBetterOrEqualThan(weigthUsage.WeightSet.Class, WeightSetClass.Astm1))
                        {
                            throw new DomainValidationException("Class E2 or better is necessary");
                        }

                        if (precision >= 4 && precision <= 5 && !WeightSetClasses.IsBetterOrEqualThan(weigthUsage.WeightSet.Class, WeightSetClass.Astm4))
                        {
                            throw new DomainValidationException("Class F1 or better is necessary");
                        }

                        break;
                }

                // A set whose class is not in the first set's type list throws, so sets of
                // different types or classes outside that list are refused.
                if (!allowedClasses.Contains(weigthUsage.WeightSet.Class))
                {
                    throw new DomainValidationException("Mixed classes are not allowed");
                }
            }

            return ValidationStateBuilder.Pure();
        }
    }
}
