/*
 * Composite integrity rule that forwards one parameter unchanged to each contained rule's
 * EnforceCommand, in array order. The params array is kept by reference, so a caller who still
 * holds it can change which rules run.
 */
using ISFS.WPF.Core;
using System;
using System.Windows.Input;

namespace NorreRo.Core.Models.DataIntegrity.IntegrityRules
{
    public class ReadingsIntegrityCollection : IReadingsIntegrity
    {
        private readonly IReadingsIntegrity[] _p;
        public ICommand EnforceCommand { get; }

        public ReadingsIntegrityCollection(params IReadingsIntegrity[] p)
        {
            _p = p ?? throw new ArgumentNullException(nameof(p));

            EnforceCommand = new DelegateCommand(testPoint =>
             {
                 foreach (var integrity in _p)
                 {
                     // A rule whose EnforceCommand is null, such as NoIntegrity, is skipped here.
                     integrity.EnforceCommand?.Execute(testPoint);
                 }
             });
        }
    }
    
}
