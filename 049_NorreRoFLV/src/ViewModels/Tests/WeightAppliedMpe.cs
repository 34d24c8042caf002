namespace NorreRo.FLV.ViewModels.Tests
{
    /// <summary>
    /// The maximum permissible error for an applied weight; MpeChanged tells that the weight asked
    /// about falls under another MPE than the one last allowed.
    /// </summary>
    public class WeightAppliedMpe
    {
        public WeightAppliedMpe(double weightApplied, double mpe, bool mpeChanged = false)
        {
            WeightApplied = weightApplied;
            Mpe = mpe;
            MpeChanged = mpeChanged;
        }

        public double WeightApplied { get; }

        public double Mpe { get; }

        public bool MpeChanged { get; }
    }
}
