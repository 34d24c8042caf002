/*
 * Declares a synchronous conversion from the domain TestPlanMatrix value object into the
 * TestPlanMatrixDto of the GetTestPlanMatrix query.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Services;

public interface ITestPlanMatrixMappingService
{
    TestPlanMatrixDto Map(TestPlanMatrix sourceMatrix);
}
