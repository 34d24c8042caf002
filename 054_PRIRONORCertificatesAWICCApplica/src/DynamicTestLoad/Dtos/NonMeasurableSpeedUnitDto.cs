namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;

/// <summary>Данные по неизмеряемой единице скорости</summary>
public record NonMeasurableSpeedUnitDto(string Name);
