namespace NorreRo.Common.Domain.Titrators.Abstractions;

/// <summary>
/// Marks a factory; InstallFactories registers every class that carries it under its interfaces.
/// </summary>
public interface IFactory
{
}
