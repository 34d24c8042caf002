/*
 * Generic immutable wrapper that carries a single value of type T.
 */
namespace PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
public record DirectConnectionResultDto<T>(T Value);
