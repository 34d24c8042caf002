namespace NorreRo.Common.Domain.Titrators.Abstractions;

/// <summary>
/// Marks a service; InstallServices registers every class that carries it under its interfaces.
/// </summary>
public interface IService
{
}
