/*
 * Carries the point counts a basic test may use, plus the currently chosen count together with its
 * lock state.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;

public record BasicTestSetupDto(IReadOnlyCollection<int> AllowedNumberOfPoints, Lockable<int> NumberOfPoints);
