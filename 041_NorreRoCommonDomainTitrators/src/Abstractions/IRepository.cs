namespace NorreRo.Common.Domain.Titrators.Abstractions;

/// <summary>
/// Marks a repository; InstallRepositories registers every class that carries it under its interfaces.
/// </summary>
public interface IRepository
{
}
