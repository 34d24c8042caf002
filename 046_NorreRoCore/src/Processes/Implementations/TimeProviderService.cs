using System;

namespace NorreRo.Core.Processes.Implementations
{
  /// <summary>
  /// Service that gets actual date.
  /// </summary>
  public class TimeProviderService : ITimeProviderService
  {
    /// <summary>
    /// Local wall-clock time, not UTC, so daylight-saving changes can move it.
    /// </summary>
    public DateTime Now => DateTime.Now;
  }
}
