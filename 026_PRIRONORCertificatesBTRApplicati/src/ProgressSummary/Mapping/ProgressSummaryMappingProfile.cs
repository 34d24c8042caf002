/*
 * An AutoMapper profile for the progress summary that declares no mapping rules in its body.
 */
using AutoMapper;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.BTR.Application.ProgressSummary.Mapping
{
  public class ProgressSummaryMappingProfile : Profile
  {
  }
}
