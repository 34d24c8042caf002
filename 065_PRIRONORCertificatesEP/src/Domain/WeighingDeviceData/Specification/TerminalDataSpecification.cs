/*
 * Checks candidate terminal data by limiting the asset number, model and serial number to 50
 * characters each.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.EP.Domain.WeighingDeviceData.Specification
{
	public class TerminalDataSpecification : ISpecification<TerminalDataCandidate>
	{
		public Result<Unit, IValidationState> IsSatisfiedBy(TerminalDataCandidate candidate)
		{
			if (candidate == null)
			{
				throw new ArgumentNullException(nameof(candidate));
			}

			// Starts from an empty success state and appends the errors of each length check, so
			// all three violations are reported together instead of stopping at the first. Each
			// error carries its own key, such as TerminalModelTooLong.
			return
				Pure()
					.AppendErrors(candidate.TerminalAssetNo.AutoRequireArgument()
						.NotLongerThan(50,"TerminalAssetNoTooLong").Errors)
					.AppendErrors(candidate.TerminalModel.AutoRequireArgument()
						.NotLongerThan(50,"TerminalModelTooLong").Errors)
					.AppendErrors(candidate.TerminalSerialNo.AutoRequireArgument()
						.NotLongerThan(50,"TerminalSerialNoTooLong").Errors);
		}
	}
}
