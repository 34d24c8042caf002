/*
 * Domain event carrying an indication's id, its new ranged value and the validation errors found
 * for it.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;

public record NominalValueIndicationValueChanged(Guid IndicationId, RangedNumeric Value, ValidationErrorCollection Errors) : DomainEvent;
