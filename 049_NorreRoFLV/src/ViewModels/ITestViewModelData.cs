namespace NorreRo.FLV.ViewModels
{
    /// <summary>
    /// Marks a test screen's data that its readings reach through
    /// <see cref="ITestReadingViewModelData{T}.TestViewModel"/>.
    /// </summary>
    public interface ITestViewModelData
    {
    }

    /// <summary>
    /// Marks a test reading that readings rules (<see cref="Services.IReadingsRule{T}"/>) apply to.
    /// </summary>
    public interface ITestReadingViewModelData
    {
    }
}
