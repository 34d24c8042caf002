using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Models;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories
{
	/// <summary>
	/// Read-only query of the test equipment as stored with the certificate.
	/// </summary>
	public interface IEquipmentQueryRepository
	{
		Task<Result<TestEquipmentReadModel, IValidationState>> GetTestEquipment(CancellationToken cancellationToken);
	}
}
