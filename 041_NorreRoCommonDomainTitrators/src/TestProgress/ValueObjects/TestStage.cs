/*
 * Names two test stages, AsFound and AsLeft, each tagged with its own name as string value.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

public enum TestStage {
    [StringValue("AsFound")]
    AsFound,

    [StringValue("AsLeft")]
    AsLeft
}
