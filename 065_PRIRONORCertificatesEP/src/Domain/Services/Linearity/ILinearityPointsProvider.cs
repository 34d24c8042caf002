/*
 * Asynchronously creates test loads: the requested number of linearity points, or a single
 * sensitivity point with an optional cancellation token.
 */
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Domain.Services.Linearity
{
	public interface ILinearityPointsProvider
	{
		Task<IEnumerable<ITestLoad>> CreateLinearityPoints(int numberOfPoints, CancellationToken cancellationToken);
		Task<ITestLoad> CreateSensitivityPoint(CancellationToken cancellationToken = default);
	}
}
