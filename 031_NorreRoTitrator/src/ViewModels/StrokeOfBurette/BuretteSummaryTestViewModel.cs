/*
 * Shows the stroke-of-burette summary screen, with one BuretteSummaryReading per test point of the
 * procedure. Each row is built from the as-left or as-found summary and stays current because it
 * is subscribed to the point's summary event. The resulting volume in the translated caption comes
 * from the summary settings matched to the device. The screen has no validating children and
 * stores nothing on Save.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.ViewModels;
using NorreRo.Titrator.LookupFiles;
using NorreRo.Titrator.ViewModels.Tests;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.StrokeOfBurette
{
	public class BuretteSummaryTestViewModel : TitratorBaseTestViewModel
	{
	    private int volume;
	    private readonly List<BaseValidatingViewModel> _emptyList = new List<BaseValidatingViewModel>();
		public BuretteSummaryTestViewModel(BuretteTestRunBaseViewModel baseViewModel, int position, bool isAsLeftTest, BuretteTestProcedure testProcedure) : base(baseViewModel, position, TitratorSettingName.StrokeOfBuretteSummary.ToString(), isAsLeftTest)
		{
            IsFocusValid = true;
            Readings = new ObservableCollection<BuretteSummaryReading>(testProcedure.TestPoints.Select(delegate (BuretteReadingsTestPoint testPoint)
		    {
		        var buretteTestPointSummary = isAsLeftTest ? testPoint.AsLeftSummary : testPoint.AsFoundSummary;
		        // First throws if a test point has no readings; the set stroke and its format come
		        // from that first reading's test point value.
		        var firstTestPoint = testPoint.Readings.First();
		        BuretteSummaryReading reading = new BuretteSummaryReading((double) testPoint.Stroke, testPoint.Stroke.Format,
                    (double) firstTestPoint.TestPointValue, firstTestPoint.TestPointValue.Format,
                    (double) testPoint.Tolerance, testPoint.Tolerance.Format,
                    buretteTestPointSummary);
		        testPoint.SummaryUpdatedHandler += reading.UpdateSummary;
                return reading;
            }));

            // Falls back to 0 when no setting matches the device.
            volume = GetSummarySettings(CurrentCertificate.Device)?.Volume ?? 0;
		}

        protected override void TranslationsChanged(PRIRONOR.Certificates.Common.Utils.ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            // The caption is computed from Translations, so it is re-announced whenever the
            // translations change.
            RaisePropertyChanged("ResultingVolumeTranslation");
        }

        /// <summary>
        /// Keeps only entries for the device's model or for AnyModel, then ranks them: a model
        /// entry whose subtype matches the burette type is 0, any other model entry is 1, and
        /// AnyModel is 99. Ties keep their settings order. For device model X with burette type B
        /// and entries (X,C), (X,B), (Any), the result is (X,B); with only (X,C) and (Any) it is
        /// (X,C). Returns null when nothing matches.
        /// </summary>
        public static BuretteSummarySettings GetSummarySettings(PRIRONOR.Certificates.Titrator.Models.TitratorDevice device)
        {
            return
                TitratorSettings
                    .GetTitratorSetting(TitratorSettingName.StrokeOfBuretteSummary,
                        SettingType.General)
                    .AllowedModels
                    .Cast<BuretteSummarySettings>()
                    .Where(x =>
                        x.ModelName.Equals(device?.Model, System.StringComparison.InvariantCultureIgnoreCase) ||
                        x.ModelName.Equals(TitratorSettings.AnyModel,
                            System.StringComparison.InvariantCultureIgnoreCase))
                    .OrderBy(x => x.ModelName.Equals(TitratorSettings.AnyModel,
                        System.StringComparison.InvariantCultureIgnoreCase)
                        ? 99
                        : string.Equals(device.BuretteType, x.SubType,
                            System.StringComparison.InvariantCultureIgnoreCase)
                            ? 0
                            : 1).FirstOrDefault();
        }

        public string ResultingVolumeTranslation
		{
		    get { return string.Format(Translations["ResultingVolumeFormat"], volume); }
		}
		public ObservableCollection<BuretteSummaryReading> Readings { get; set; }

	    public override List<BaseValidatingViewModel> Children => _emptyList;

        public override void Save()
		{
		}
	}
}
