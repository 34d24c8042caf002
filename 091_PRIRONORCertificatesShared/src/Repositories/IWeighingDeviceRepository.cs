/*
 * Asynchronously loads the weighing device model; the cancellation token has no default and must
 * be passed.
 */
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Repositories {
	public interface IWeighingDeviceRepository {
		Task<WeighingDeviceModel> GetDeviceModel(CancellationToken cancellationToken);
	}
}
