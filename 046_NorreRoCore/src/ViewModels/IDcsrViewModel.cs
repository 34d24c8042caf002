/*
 * Holds a settable report and a read-only translation name.
 */
using PRIRONOR.Certificates.DCSR.Models;

namespace NorreRo.Core.ViewModels
{
    public interface IDcsrViewModel
    {
        Report DcsrReport { get; set; }
        string TranslationName { get; }
    }
}
