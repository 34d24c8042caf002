using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

/// <summary>
/// None has no text value, unlike the stroke length options.
/// </summary>
public enum TestRunOptions {
    None,

    [StringValue("40000")]
    StrokeLength40,
    [StringValue("65000")]
    StrokeLength65,

    // The run options the stored tests also name (TCC's data model and its mappings).
    Auto,
    FastResults,
    Manual
}
