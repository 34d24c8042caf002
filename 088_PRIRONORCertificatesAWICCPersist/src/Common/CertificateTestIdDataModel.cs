/*
 * Adds a load number and article id to the inherited stage, lane and conveyor.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

public sealed record CertificateTestIdDataModel : CertificateStaticTestIdDataModel
{
	public int TestLoadNumber { get; set; }

	public string ArticleId { get; set; }
}
