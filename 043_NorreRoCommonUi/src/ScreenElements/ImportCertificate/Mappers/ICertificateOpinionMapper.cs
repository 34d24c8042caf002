using PRIRONOR.Certificates.DDD.Core.Opinions;
using NorreRo.CommonUi.Services;

namespace NorreRo.CommonUi.ScreenElements.ImportCertificate.Mappers
{
	/// <summary>
	/// Provide mapping Opinion to OpinionMessage.
	/// </summary>
	public interface ICertificateOpinionMapper
	{
		/// <summary>
		/// Map Opinion to OpinionMessage.
		/// </summary>
		/// <param name="opinion">Opinion.</param>
		/// <returns>OpinionMessage.</returns>
		OpinionMessage MapOpinionAboutCertificate(Opinion opinion);
	}
}
