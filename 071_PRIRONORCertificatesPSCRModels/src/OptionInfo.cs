/*
 * Serializable record of one named option, holding whether its action is done and optional
 * comments; TasksCompletedDataBase keeps a list of these as its Tasks.
 */
using PRIRONOR.Certificates.Common.Diagnostics; // DebuggerExtensions
using System; // Serializable
using System.Diagnostics; // DebuggerDisplay
using JetBrains.Annotations; // CanBeNull

namespace PRIRONOR.Certificates.PSCR.Models
{
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class OptionInfo
    {

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Name { get; set; }

        public bool IsActionDone { get; set; }

        [CanBeNull]
        public string Comments { get; set; }
    }
}
