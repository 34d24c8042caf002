namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Substitution rows. Only MassMax and SUB are picked out for the single loads.
    /// </summary>
    public enum SubstitutionLoadTypes
    {
        MassMax,
        Mass,
        SUB,
        SUBMass,
        // The test screens' load types: eccentricity pairs its test load (the mass load the
        // substitution analysis reads as MassMax) with a SUB load; weighing performance reads an
        // actual load, a load without substitution weights, or a rounded or straight substitution
        // load.
        ActualLoad, NoLoad, RoundedSubtitution, StraightSubstitution,
        TestLoad = MassMax
    }
}
