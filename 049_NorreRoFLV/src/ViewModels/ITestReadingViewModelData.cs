/*
 * Gives a reading typed access to its test view model data.
 */
namespace NorreRo.FLV.ViewModels
{
public interface ITestReadingViewModelData<T> : ITestReadingViewModelData
where T : ITestViewModelData
{
T TestViewModel { get; }
}
}
