/*
 * Null-object integrity rule whose EnforceCommand stays null, so collections skip it.
 */
using ISFS.WPF.Core;
using System.Windows.Input;

namespace NorreRo.Core.Models.DataIntegrity.IntegrityRules
{
    public sealed class NoIntegrity : IReadingsIntegrity
    {
        public ICommand EnforceCommand { get; }
    }
}
