/*
 * Applies stored DTO data to an existing tests model. It can change the calibration date and add
 * repeatability, linearity, sensitivity and eccentricity tests, each with a dispatcher for its
 * events.
 */
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Application.Sensitivity.Dto;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Domain.Services
{
	public interface IDomainModelResumeBroker
	{
		void ChangeCalibrationDate(TestsModel model, DateTimeOffset calibrationDate);
		/// <summary>
		/// Only the repeatability addition is synchronous. The other three return tasks and accept
		/// an optional cancellation token.
		/// </summary>
		void AddRepeatabilityTest(TestsModel model, RepeatabilityTestDto testDto, IAnyEventDispatcher dispatcher);
		Task AddLinearityTest(TestsModel model, LinearityTestDto testDto, IAnyEventDispatcher dispatcher, CancellationToken cancellationToken = default);
		Task AddSensitivityTest(TestsModel model, SensitivityTestDto testDto, IAnyEventDispatcher dispatcher, CancellationToken cancellationToken = default);
		Task AddEccentricityTest(TestsModel model, EccentricityTestDto testDto, IAnyEventDispatcher dispatcher, CancellationToken cancellationToken = default);
	}
}
