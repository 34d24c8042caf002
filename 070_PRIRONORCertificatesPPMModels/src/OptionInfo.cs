using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PPM.Models
{
  /// <summary>
  /// Contains data specific to an option
  /// </summary>
  [DebuggerDisplay( DebuggerExtensions.DebuggerDisplay )]
  [Serializable]
  public class OptionInfo
  {
    /// <summary>
    /// Backs the DebuggerDisplay attribute; hidden so the debugger does not list it as a member.
    /// </summary>
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    #region Properties

    /// <summary>
    /// Name of the option
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Indicates whether the exposed action is done or not
    /// </summary>
    public bool IsActionDone { get; set; }

    /// <summary>
    /// Comments related to the option, if any
    /// </summary>
    public string Comments { get; set; }

    #endregion
  }
}
