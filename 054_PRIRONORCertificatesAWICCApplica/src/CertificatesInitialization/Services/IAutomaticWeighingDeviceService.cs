/*
 * Disposable source of device data by numeric id, of technician info, and of a flag saying whether
 * the service is working.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services
{
	public interface IAutomaticWeighingDeviceService : IDisposable
	{
		DeviceDto GetDevice(int id);
		TechnicianInfoDto GetTechnicianInfo();
		bool IsServiceWorking();
	}
}
