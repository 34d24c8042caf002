/*
 * Decides whether spec data taken from another device may be applied to a device. Without spec
 * data it returns a success with no errors, and when either side has no conveyors it returns a
 * single not-applicable error. Otherwise it chains checks of weighing type, class, lane count,
 * conveyor count and conveyor configuration. Their errors are collected into one validation state,
 * and each mismatch is logged at info level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services
{
	public sealed class InitializationValidationService : IInitializationValidationService
	{
		private readonly ILogger _logger;

		public InitializationValidationService(ILogger logger)
		{
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
		}

		public Result<Unit, IValidationState> VerifySpecDataApplicable(DeviceReadModel device, DeviceReadModel specDataDevice)
		{
			if (specDataDevice == null) return ValidationStateBuilder.Pure();

			// True only when both devices have at least one conveyor. A null device or a null
			// conveyor list counts as none, so the checks below, which dereference device, are
			// never reached with a null device.
			bool noInternalConveyors = (device?.Conveyors?.Any() ?? false) && (specDataDevice.Conveyors?.Any() ?? false);

			if (!noInternalConveyors)
				return ValidationStateBuilder.AppendError(
					ValidationStateBuilder.Zero(),
					CertificateInitializationErrors.SpecDataNotApplicable());

			return ValidationStateBuilder.Pure()
				.Check(_ => ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Pure(), specDataDevice.AutomaticWeighingType.RequireArgument()
					.Must(x =>
					{
						var result = x == device.AutomaticWeighingType;
						if (!result)
						{
							_logger.Info($"SpecData AWI type ({x}) doesn't match AWI type of the device ({device.AutomaticWeighingType})");
						}
						return result;
					}).Errors
					))
				.Check(_ => ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Pure(), specDataDevice.ClassName.RequireArgument()
					.Must(x =>
					{
						var result = x == device.ClassName;
						if (!result)
						{
							_logger.Info($"SpecData class ({x}) doesn't match class of the device ({device.ClassName})");
						}
						return result;
					}).Errors
					))
				.Check(_ => ValidationStateBuilder.AppendErrors(
					ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Pure(), specDataDevice.NumberOfLanes.RequireArgument()
					.Must(x =>
						{
							var result = x == device.NumberOfLanes;
							if (!result)
							{
								_logger.Info($"SpecData number of lanes ({x}) doesn't match number of lanes in the device ({device.NumberOfLanes})");
							}
							return result;
						}).Errors),
					(IEnumerable<ValidationError>)specDataDevice.Conveyors.RequireArgument()
					.Must(x =>
					{
						// Equal counts alone do not prove the lists match, so the next check
						// compares the conveyor configurations themselves.
						var result = x.Count == device.Conveyors.Count;
						if (!result)
						{
							_logger.Info($"SpecData number of conveyors ({x.Count}) doesn't match number of conveyors in the device ({device.Conveyors.Count})");
						}
						return result;
					}).Errors						
					))
				.Check(_ => ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Pure(), specDataDevice.Conveyors.RequireArgument()
					.Must(conveyors =>
					{						
						// Stops at the first spec conveyor with no equal conveyor in the device,
						// so only that one is logged. Equality is judged by
						// ConveyorReadModelEquality, and one device conveyor may match several
						// spec conveyors.
						foreach(var conveyor in conveyors)
						{
							if (!device.Conveyors.Contains(conveyor, new ConveyorReadModelEquality()))
							{
								_logger.Info($"SpecData conveyor configuration {conveyor} didn't match any conveyor in the device");
								return false;
							}
						}
						return true;
					}).Errors
					));
		}		
	}
}
