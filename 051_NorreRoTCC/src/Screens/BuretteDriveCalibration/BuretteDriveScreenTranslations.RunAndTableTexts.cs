/*
 * Supplies the default English texts for the burette drive calibration screen. These are the
 * messages shown when the LARS device cannot be configured or reached, the running label and two
 * button captions, and the column headers of the measurement table. The properties are plain
 * auto-properties, so Init only assigns their starting values.
 */
using PRIRONOR.Translations;

namespace NorreRo.TCC.Screens.BuretteDriveCalibration
{
    [Translation("TCC", "BuretteDrive")]
    public class BuretteDriveScreenTranslations : Translation
    {
        protected override void Init()
        {
            this.LarsErrorMessageOnConfigure = "Could not configure LARS";
            this.LarsErrorMessageOnTestRun = "LARS device not available";
            this.RunningText = "Running";
            this.CalibrationResultBtnText = "Calibration Result";
            this.OverwriteProceduralBehaviourBtnText = "Overwrite Procedural Behavior";

            this.IndexHeaderText = "Index";
            this.StrokeRepetitionsHeaderText = "Stroke Repetitions";
            this.IncrementHeaderText = "Steps";
            // The units are part of the header texts: seconds for time and millilitres for the
            // dynamic volume.
            this.TimeHeaderText = "Time (s)";
            this.BuretteRunVolumeHeaderText = "Dynamic Volume (mL)";
        }

        public string LarsErrorMessageOnConfigure { get; set; }

        public string LarsErrorMessageOnTestRun { get; set; }

        public string RunningText { get; set; }

        public string CalibrationResultBtnText { get; set; }

        public string OverwriteProceduralBehaviourBtnText { get; set; }

        public string IndexHeaderText { get; set; }

        public string StrokeRepetitionsHeaderText { get; set; }

        public string IncrementHeaderText { get; set; }

        public string TimeHeaderText { get; set; }

        public string BuretteRunVolumeHeaderText { get; set; }
    }
}
