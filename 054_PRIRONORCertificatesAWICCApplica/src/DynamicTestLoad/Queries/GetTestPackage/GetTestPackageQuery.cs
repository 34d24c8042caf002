/*
 * Asks for the article reference-weight data of the test load with the given id.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetTestPackage
{
    public class GetTestPackageQuery : IRequest<ArticleReferenceWeightDto>
    {
        public string TestLoadId { get; set; }
    }
}
