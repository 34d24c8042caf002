using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Models;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories
{
	/// <summary>
	/// Read-only query of the test equipment as stored with the certificate.
	/// </summary>
	public interface IEquipmentQueryRepository : IRepository
	{
		Task<Result<TestEquipmentReadModel, IValidationState>> GetTestEquipment(CancellationToken cancellationToken);
	}
}
