namespace PRIRONOR.Certificates.PCC.Models
{
    /// <summary>
    /// The device models a PCC certificate supports; each picks the calibration and conductivity
    /// screens that the device gets.
    /// </summary>
    public enum PCCSupportedDeviceModel
    {
        None,
        M100GC,
        M220CT,
        M240CT,
        M300,
        M300CLD,
        M300GC,
        M300M800ISM,
        M500,
        M500CS,
        M500ISM,
        M510,
        M510ISM,
        M800M300ISM,
        MTPP001,
        MTPP002,
        MTPP010,
        OZONE1,
        On2000,
        On200CR,
        TOC126,
        TOC126AT,
        TOC126PCC,
        TOC126PS,
        TOC126PST,
        UniCond,
        ConductivityResitivityCompUncomp_1_10,
        ConductivityResitivityCompUncomp_11_99,
    }
}
