/*
 * Looks up a temperature coefficient asynchronously for a given resolution value.
 */
using NorreRo.Core.Models;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services
{
	public interface ITemperatureCoefficientsService
	{
		Task<TemperatureCoefficient> GetMultiplier(double resolution);
	}
}
