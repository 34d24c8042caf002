/*
 * Exposes a stage value of type T and lets it be set.
 */
namespace NorreRo.Engine.ViewModels.Wizard
{
	public interface IStaged<T>
	{
		T Stage { get; }
		void SetStage(T stage);
	}
}
