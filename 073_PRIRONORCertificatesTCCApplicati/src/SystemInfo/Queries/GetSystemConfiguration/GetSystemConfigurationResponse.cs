namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemConfiguration;

/// <summary>
/// GetSystemConfigurationResponse.
/// </summary>
/// <param name="ShowBuretteDrives">если истина, то показываем обороты и температуру бюретки (для h460)</param>
public record GetSystemConfigurationResponse(bool ShowBuretteDrives);
