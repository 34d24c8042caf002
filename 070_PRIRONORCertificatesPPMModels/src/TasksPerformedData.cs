using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PPM.Models
{
  [DebuggerDisplay( DebuggerExtensions.DebuggerDisplay )]
  [Serializable]
  public class TasksPerformedData
  {
    [DebuggerHidden]
    private string DebuggerDisplay => this.GetDebuggerDisplay();

    /// <summary>
    /// Each task is written as a Task element.
    /// </summary>
    [XmlArrayItem( "Task" )]
    public List<OptionInfo> Tasks { get; set; } = new List<OptionInfo>();

    /// <summary>
    /// The comments what was found on screen for this option
    /// </summary>
    public string Comments { get; set; }

  }
}
