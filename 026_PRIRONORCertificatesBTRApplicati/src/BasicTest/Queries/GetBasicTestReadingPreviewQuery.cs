/*
 * Shared reading preview query specialized to basic test point indication candidates, adding no
 * members.
 */
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;

public record GetBasicTestReadingPreviewQuery : GetReadingPreviewQuery<BasicTestPointIndicationCandidate>;
