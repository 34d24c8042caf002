/*
 * Exposes a single command that enforces readings integrity.
 */
using System.Windows.Input;

namespace NorreRo.Core.Models.DataIntegrity.IntegrityRules
{
    public interface IReadingsIntegrity
    {
        ICommand EnforceCommand { get; }
    }
}
