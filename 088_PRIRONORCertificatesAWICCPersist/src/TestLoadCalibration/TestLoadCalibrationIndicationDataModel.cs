/*
 * Adds a ValueType text to the common indication so each calibration reading can be labelled.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.TestLoadCalibration
{
    [Serializable]
    public sealed class TestLoadCalibrationIndicationDataModel : AwiccIndicationDataModel
    {
        public string? ValueType { get; set; }
    }
}
