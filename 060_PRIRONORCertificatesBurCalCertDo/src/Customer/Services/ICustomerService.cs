using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Abstractions;

using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Customer.Services;
/// <summary>
/// Represents a service of the customer
/// </summary>
public interface ICustomerService : IService
{
    /// <summary>
    /// Registers a customer for a device
    /// </summary>
    /// <param name="armDevice">The device for customer assigning</param>
    /// <param name="orderNo">The SAP-order number</param>
    /// <param name="assignmentContactData">assigning contact data</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>A value of <see cref="Unit"/></returns>
    Task<Result<Unit, IValidationState>> RegisterCustomer(Device armDevice, string orderNo, string assignmentContactData, CancellationToken cancellationToken);
}
