/*
 * Response record that carries a read-only collection of DeviceTestDto items as DeviceTests.
 */
using System.Collections.Generic;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
namespace PRIRONOR.Certificates.TCC.Application.TestProgress.Queries;
public sealed record GetTestsQueryResponse(IReadOnlyCollection<DeviceTestDto> DeviceTests);
