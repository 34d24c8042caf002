using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.ViewModels;

namespace NorreRo.CommonUi.ScreenElements.ImportCertificate.Factories
{
	/// <summary>
	/// Provide factory to create view models for certificate import dialog.
	/// </summary>
	public interface ICertificateImportViewModelFactory
	{
		/// <summary>
		/// Create cetrtificate import view model.
		/// </summary>
		/// <param name="model">Summary about of certificate.</param>
		/// <returns>Certificate import view model.</returns>
		CertificateImportModel Create(CertificateImportSummary model);
	}
}
