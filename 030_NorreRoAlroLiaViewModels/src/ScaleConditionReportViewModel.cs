/*
 * Holds a scale condition report's twenty-two ratings. Each rating is an item picked from one of
 * five translated choice lists, and the class moves the ratings between the view and the
 * certificate. InitializeViewModel builds the lists and, when the certificate's Specification is
 * in use, seeds the ratings from it. It then hands off to UpdateTranslationsLocal, which fills any
 * rating still empty from the saved ScaleConditionReport. UpdateLists replaces every list item, so
 * any code that rebuilds the lists must then reselect each rating by its enum value, as
 * UpdateTranslationsLocal and Restore do. Save writes plain enum values back to
 * ScaleConditionReport, and because every rating setter calls ReportUpdated, code that only loads
 * values clears IsReportUpdated afterward.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.ViewModels
{
	/// <summary>
	/// Screen view model for the scale condition report; ShouldDisplay adds the certificate's
	/// PerformScaleConditionReport flag to the base test.
	/// </summary>
	public class ScaleConditionReportViewModel : AlroLiaBaseViewModel
	{
		/// <summary>
		/// ReportUpdated sets this to true, and every rating setter calls ReportUpdated. It is
		/// reset to false at the end of InitializeViewModel and Restore, so values that were only
		/// loaded leave it false.
		/// </summary>
		internal bool IsReportUpdated;

		/// <summary>
		/// Choices for the Weighbridge, Deck, Approach, LoadCellOverall and Indicator ratings:
		/// Good, Fair and Poor, with no NA. It is null until InitializeViewModel creates it.
		/// </summary>
		public ObservableCollection<EnumListItem<GeneralConditionOptions>> GeneralConditionOptions { get; set; }
		/// <summary>
		/// Shared by fourteen ratings, from Ramp through MechanicalPivot; it adds NA to Good, Fair
		/// and Poor.
		/// </summary>
		public ObservableCollection<EnumListItem<OptionalGeneralConditionOptions>> OptionalGeneralConditionOptions { get; set; }
		/// <summary>
		/// Only TransitionsCondition draws from this list, which holds just Level and Uneven.
		/// </summary>
		public ObservableCollection<EnumListItem<TransitionsConditionOptions>> TransitionsConditionOptions { get; set; }
		/// <summary>
		/// Only LoadCellWiringCondition draws from this list: Good, Fair, Poor and NA of its own
		/// enum type.
		/// </summary>
		public ObservableCollection<EnumListItem<LoadCellWiringConditionOptions>> LoadCellWiringConditionOptions { get; set; }
		/// <summary>
		/// Only GuardRailsCondition draws from this list, whose four items begin with Open.
		/// </summary>
		public ObservableCollection<EnumListItem<OptionalGeneralStateOptions>> OptionalGeneralStateOptions { get; set; }



		/// <summary>
		/// screenName goes to both the base and the header, and the header and footer both receive
		/// this instance. The option lists are not created here, so they stay null until
		/// InitializeViewModel runs, and nothing that calls UpdateLists may run before then.
		/// </summary>
		public ScaleConditionReportViewModel(IOVscCertificate certificate, string screenName)
			: base(certificate, screenName)
		{
			this.Header = new OVsCertificateHeaderViewModel(this, screenName);
			this.Footer = new FooterViewModel(this);
		}

		/// <summary>
		/// The order matters: base initialisation, then new empty lists, then optional seeding from
		/// Specification, then UpdateTranslationsLocal, and only last the flag reset. Every rating
		/// assignment along the way sets IsReportUpdated through ReportUpdated.
		/// </summary>
		public override void InitializeViewModel()
		{
			base.InitializeViewModel();

			// These are fresh collections on each call. The ratings may still hold items from
			// earlier lists, and UpdateTranslationsLocal below reads their values and reselects
			// the matching items from these new lists.
			GeneralConditionOptions = new ObservableCollection<EnumListItem<GeneralConditionOptions>>();
			OptionalGeneralConditionOptions = new ObservableCollection<EnumListItem<OptionalGeneralConditionOptions>>();
			TransitionsConditionOptions = new ObservableCollection<EnumListItem<TransitionsConditionOptions>>();
			LoadCellWiringConditionOptions = new ObservableCollection<EnumListItem<LoadCellWiringConditionOptions>>();
			OptionalGeneralStateOptions = new ObservableCollection<EnumListItem<OptionalGeneralStateOptions>>();


			// When Specification is not in use, the lists stay empty here and the ratings keep
			// whatever they held. UpdateTranslationsLocal then fills the lists and takes every
			// null rating from ScaleConditionReport.
			if (CurrentCertificate.Specification.ShouldUse)
			{
				// The lists must be filled before the lookups below; otherwise FirstOrDefault
				// finds nothing and every rating becomes null.
				UpdateLists();

				// In InitializeViewModel the date comes from Specification, whereas Restore takes
				// it from ScaleConditionReport.
				LastPerformedDate = CurrentCertificate.Specification.LastPerformedDate;
				// Each lookup matches by enum value. A null Specification value matches no item
				// and leaves the rating null, which UpdateTranslationsLocal later replaces with
				// the ScaleConditionReport value.
				WeighbridgeCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.WeighbridgeCondition);
				// Example: Specification.DeckCondition is null and
				// ScaleConditionReport.DeckCondition is Fair. The lookup here yields null, and
				// UpdateTranslationsLocal then selects the Fair item, so DeckCondition ends on
				// Fair.
				DeckCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.DeckCondition);
				RampCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.RampCondition);
				GapCoversCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.GapCoversCondition);
				BumpersCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.BumpersCondition);
				TransitionsCondition = TransitionsConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.TransitionsCondition);
				ApproachCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.ApproachCondition);
				GuardRailsCondition = OptionalGeneralStateOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.GuardRailsCondition);
				FoundationOverallCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.FoundationOverallCondition);
				FoundationDrainageCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.FoundationDrainageCondition);
				LoadCellOverallCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.LoadCellOverallCondition);
				LoadCellWiringCondition = LoadCellWiringConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.LoadCellWiringCondition);
				LoadCellConduitCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.LoadCellConduitCondition);
				LoadCellReceiverCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.LoadCellReceiverCondition);
				LoadCellJunctionBoxCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.LoadCellJunctionBoxCondition);
				CheckRodCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.CheckRodCondition);
				TotalizerCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.TotalizerCondition);
				BearingCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.BearingCondition);
				SuspensionLinkCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.SuspensionLinkCondition);
				HydraulicLineCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.HydraulicLineCondition);
				MechanicalPivotCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.MechanicalPivotCondition);
				IndicatorCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == (CurrentCertificate).Specification.IndicatorCondition);
			}

			// Runs in both branches. When Specification is in use this fills the lists a second
			// time, which does not duplicate items because UpdateLists clears each list before
			// adding.
			UpdateTranslationsLocal();
			// Cleared after UpdateTranslationsLocal, because its twenty-two assignments set the
			// flag to true through ReportUpdated.
			IsReportUpdated = false;
		}

		/// <summary>
		/// The base handling runs first, and then every choice is relabelled from this.Translations
		/// while each selected value is kept.
		/// </summary>
		protected override void ScreenEventManagerOnTranslationsChanged(ObservableDictionary<string, string> translations)
		{
			base.ScreenEventManagerOnTranslationsChanged(translations);
			UpdateTranslationsLocal();
		}

		/// <summary>
		/// Relabels every choice without losing selections. It reads each rating as an enum value,
		/// rebuilds the lists, and selects the new item with the same value. A null rating falls
		/// back to the value stored in ScaleConditionReport, so the first call from
		/// InitializeViewModel also loads saved ratings.
		/// </summary>
		private void UpdateTranslationsLocal()
		{
			// The values are captured before UpdateLists because the rebuild replaces the item
			// objects. The old items would no longer be members of the lists, while the captured
			// enum values still identify the right choice.
			GeneralConditionOptions? currentWeighbridgeCondition = WeighbridgeCondition != null ? WeighbridgeCondition.Value : CurrentCertificate.ScaleConditionReport.WeighbridgeCondition;
			GeneralConditionOptions? currentDeckCondition = DeckCondition != null ? DeckCondition.Value : CurrentCertificate.ScaleConditionReport.DeckCondition;
			OptionalGeneralConditionOptions? currentRampCondition = RampCondition != null ? RampCondition.Value : CurrentCertificate.ScaleConditionReport.RampCondition;
			OptionalGeneralConditionOptions? currentGapCoversCondition = GapCoversCondition != null ? GapCoversCondition.Value : CurrentCertificate.ScaleConditionReport.GapCoversCondition;
			OptionalGeneralConditionOptions? currentBumpersCondition = BumpersCondition != null ? BumpersCondition.Value : CurrentCertificate.ScaleConditionReport.BumpersCondition;
			TransitionsConditionOptions? currentTransitionsCondition = TransitionsCondition != null ? TransitionsCondition.Value : CurrentCertificate.ScaleConditionReport.TransitionsCondition;
			GeneralConditionOptions? currentApproachCondition = ApproachCondition != null ? ApproachCondition.Value : CurrentCertificate.ScaleConditionReport.ApproachCondition;
			// GuardRails is captured with its own OptionalGeneralStateOptions type, matching the
			// list it is reselected from below.
			OptionalGeneralStateOptions? currentGuardRailsCondition = GuardRailsCondition != null ? GuardRailsCondition.Value : CurrentCertificate.ScaleConditionReport.GuardRailsCondition;
			OptionalGeneralConditionOptions? currentFoundationOverallCondition = FoundationOverallCondition != null ? FoundationOverallCondition.Value : CurrentCertificate.ScaleConditionReport.FoundationOverallCondition;
			OptionalGeneralConditionOptions? currentFoundationDrainageCondition = FoundationDrainageCondition != null ? FoundationDrainageCondition.Value : CurrentCertificate.ScaleConditionReport.FoundationDrainageCondition;
			GeneralConditionOptions? currentLoadCellOverallCondition = LoadCellOverallCondition != null ? LoadCellOverallCondition.Value : CurrentCertificate.ScaleConditionReport.LoadCellOverallCondition;
			LoadCellWiringConditionOptions? currentLoadCellWiringCondition = LoadCellWiringCondition != null ? LoadCellWiringCondition.Value : CurrentCertificate.ScaleConditionReport.LoadCellWiringCondition;
			OptionalGeneralConditionOptions? currentLoadCellConduitCondition = LoadCellConduitCondition != null ? LoadCellConduitCondition.Value : CurrentCertificate.ScaleConditionReport.LoadCellConduitCondition;
			OptionalGeneralConditionOptions? currentLoadCellReceiverCondition = LoadCellReceiverCondition != null ? LoadCellReceiverCondition.Value : CurrentCertificate.ScaleConditionReport.LoadCellReceiverCondition;
			OptionalGeneralConditionOptions? currentLoadCellJunctionBoxCondition = LoadCellJunctionBoxCondition != null ? LoadCellJunctionBoxCondition.Value : CurrentCertificate.ScaleConditionReport.LoadCellJunctionBoxCondition;
			OptionalGeneralConditionOptions? currentCheckRodCondition = CheckRodCondition != null ? CheckRodCondition.Value : CurrentCertificate.ScaleConditionReport.CheckRodCondition;
			OptionalGeneralConditionOptions? currentTotalizerCondition = TotalizerCondition != null ? TotalizerCondition.Value : CurrentCertificate.ScaleConditionReport.TotalizerCondition;
			OptionalGeneralConditionOptions? currentBearingCondition = BearingCondition != null ? BearingCondition.Value : CurrentCertificate.ScaleConditionReport.BearingCondition;
			OptionalGeneralConditionOptions? currentSuspensionLinkCondition = SuspensionLinkCondition != null ? SuspensionLinkCondition.Value : CurrentCertificate.ScaleConditionReport.SuspensionLinkCondition;
			OptionalGeneralConditionOptions? currentHydraulicLineCondition = HydraulicLineCondition != null ? HydraulicLineCondition.Value : CurrentCertificate.ScaleConditionReport.HydraulicLineCondition;
			OptionalGeneralConditionOptions? currentMechanicalPivotCondition = MechanicalPivotCondition != null ? MechanicalPivotCondition.Value : CurrentCertificate.ScaleConditionReport.MechanicalPivotCondition;
			GeneralConditionOptions? currentIndicatorCondition = IndicatorCondition != null ? IndicatorCondition.Value : CurrentCertificate.ScaleConditionReport.IndicatorCondition;

			// Example: DeckCondition holds the Fair item with its old label. Fair was captured
			// above, the lists are refilled with the current labels, and the next lines select the
			// new Fair item.
			UpdateLists();
			// A value that is null in both the selection and the saved report leaves the rating
			// null. A value with no item in the new list also yields null through FirstOrDefault.
			WeighbridgeCondition = currentWeighbridgeCondition != null ? GeneralConditionOptions.FirstOrDefault(x => x.Value == currentWeighbridgeCondition) : null;
			DeckCondition = currentDeckCondition != null ? GeneralConditionOptions.FirstOrDefault(x => x.Value == currentDeckCondition) : null;
			RampCondition = currentRampCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentRampCondition) : null;
			GapCoversCondition = currentGapCoversCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentGapCoversCondition) : null;
			BumpersCondition = currentBumpersCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentBumpersCondition) : null;
			TransitionsCondition = currentTransitionsCondition != null ? TransitionsConditionOptions.FirstOrDefault(x => x.Value == currentTransitionsCondition) : null;
			ApproachCondition = currentApproachCondition != null ? GeneralConditionOptions.FirstOrDefault(x => x.Value == currentApproachCondition) : null;
			GuardRailsCondition = currentGuardRailsCondition != null ? OptionalGeneralStateOptions.FirstOrDefault(x => x.Value == currentGuardRailsCondition) : null;
			FoundationOverallCondition = currentFoundationOverallCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentFoundationOverallCondition) : null;
			FoundationDrainageCondition = currentFoundationDrainageCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentFoundationDrainageCondition) : null;
			LoadCellOverallCondition = currentLoadCellOverallCondition != null ? GeneralConditionOptions.FirstOrDefault(x => x.Value == currentLoadCellOverallCondition) : null;
			LoadCellWiringCondition = currentLoadCellWiringCondition != null ? LoadCellWiringConditionOptions.FirstOrDefault(x => x.Value == currentLoadCellWiringCondition) : null;
			LoadCellConduitCondition = currentLoadCellConduitCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentLoadCellConduitCondition) : null;
			LoadCellReceiverCondition = currentLoadCellReceiverCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentLoadCellReceiverCondition) : null;
			LoadCellJunctionBoxCondition = currentLoadCellJunctionBoxCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentLoadCellJunctionBoxCondition) : null;
			CheckRodCondition = currentCheckRodCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentCheckRodCondition) : null;
			TotalizerCondition = currentTotalizerCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentTotalizerCondition) : null;
			BearingCondition = currentBearingCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentBearingCondition) : null;
			SuspensionLinkCondition = currentSuspensionLinkCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentSuspensionLinkCondition) : null;
			HydraulicLineCondition = currentHydraulicLineCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentHydraulicLineCondition) : null;
			MechanicalPivotCondition = currentMechanicalPivotCondition != null ? OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == currentMechanicalPivotCondition) : null;
			IndicatorCondition = currentIndicatorCondition != null ? GeneralConditionOptions.FirstOrDefault(x => x.Value == currentIndicatorCondition) : null;
		}

		/// <summary>
		/// Clears and refills all five lists with new EnumListItem objects, each labelled by
		/// looking up the enum member's name in this.Translations. Clearing first stops repeated
		/// calls from duplicating items, and the add order here is the order of each collection.
		/// </summary>
		private void UpdateLists()
		{
			GeneralConditionOptions.Clear();
			// The label key is the enum member's name from ToString, so Good is looked up under
			// "Good", Fair under "Fair", and so on.
			GeneralConditionOptions.Add(new EnumListItem<GeneralConditionOptions>(PRIRONOR.Certificates.ALROLIA.Models.GeneralConditionOptions.Good, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.GeneralConditionOptions.Good.ToString()]));
			GeneralConditionOptions.Add(new EnumListItem<GeneralConditionOptions>(PRIRONOR.Certificates.ALROLIA.Models.GeneralConditionOptions.Fair, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.GeneralConditionOptions.Fair.ToString()]));
			GeneralConditionOptions.Add(new EnumListItem<GeneralConditionOptions>(PRIRONOR.Certificates.ALROLIA.Models.GeneralConditionOptions.Poor, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.GeneralConditionOptions.Poor.ToString()]));

			// Fourteen ratings share this list, so relabelling it affects all of them at once.
			OptionalGeneralConditionOptions.Clear();
			OptionalGeneralConditionOptions.Add(new EnumListItem<OptionalGeneralConditionOptions>(PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralConditionOptions.Good, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralConditionOptions.Good.ToString()]));
			OptionalGeneralConditionOptions.Add(new EnumListItem<OptionalGeneralConditionOptions>(PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralConditionOptions.Fair, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralConditionOptions.Fair.ToString()]));
			OptionalGeneralConditionOptions.Add(new EnumListItem<OptionalGeneralConditionOptions>(PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralConditionOptions.Poor, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralConditionOptions.Poor.ToString()]));
			OptionalGeneralConditionOptions.Add(new EnumListItem<OptionalGeneralConditionOptions>(PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralConditionOptions.NA, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralConditionOptions.NA.ToString()]));

			// GuardRails choices: four items, the first of which is Open rather than Good.
			OptionalGeneralStateOptions.Clear();
			OptionalGeneralStateOptions.Add(new EnumListItem<OptionalGeneralStateOptions>(PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralStateOptions.Open, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralStateOptions.Open.ToString()]));
			OptionalGeneralStateOptions.Add(new EnumListItem<OptionalGeneralStateOptions>(PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralStateOptions.Fair, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralConditionOptions.Fair.ToString()]));
			OptionalGeneralStateOptions.Add(new EnumListItem<OptionalGeneralStateOptions>(PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralStateOptions.Poor, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralStateOptions.Poor.ToString()]));
			OptionalGeneralStateOptions.Add(new EnumListItem<OptionalGeneralStateOptions>(PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralStateOptions.NA, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.OptionalGeneralStateOptions.NA.ToString()]));

			// Only two transition choices; there is no NA item, so an unselected transitions
			// rating can only be null.
			TransitionsConditionOptions.Clear();
			TransitionsConditionOptions.Add(new EnumListItem<TransitionsConditionOptions>(PRIRONOR.Certificates.ALROLIA.Models.TransitionsConditionOptions.Level, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.TransitionsConditionOptions.Level.ToString()]));
			TransitionsConditionOptions.Add(new EnumListItem<TransitionsConditionOptions>(PRIRONOR.Certificates.ALROLIA.Models.TransitionsConditionOptions.Uneven, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.TransitionsConditionOptions.Uneven.ToString()]));

			// The wiring rating has its own enum, although its members mirror the four optional
			// condition choices.
			LoadCellWiringConditionOptions.Clear();
			LoadCellWiringConditionOptions.Add(new EnumListItem<LoadCellWiringConditionOptions>(PRIRONOR.Certificates.ALROLIA.Models.LoadCellWiringConditionOptions.Good, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.LoadCellWiringConditionOptions.Good.ToString()]));
			LoadCellWiringConditionOptions.Add(new EnumListItem<LoadCellWiringConditionOptions>(PRIRONOR.Certificates.ALROLIA.Models.LoadCellWiringConditionOptions.Fair, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.LoadCellWiringConditionOptions.Fair.ToString()]));
			LoadCellWiringConditionOptions.Add(new EnumListItem<LoadCellWiringConditionOptions>(PRIRONOR.Certificates.ALROLIA.Models.LoadCellWiringConditionOptions.Poor, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.LoadCellWiringConditionOptions.Poor.ToString()]));
			LoadCellWiringConditionOptions.Add(new EnumListItem<LoadCellWiringConditionOptions>(PRIRONOR.Certificates.ALROLIA.Models.LoadCellWiringConditionOptions.NA, this.Translations[PRIRONOR.Certificates.ALROLIA.Models.LoadCellWiringConditionOptions.NA.ToString()]));
		}

		/// <summary>
		/// Copies every rating to the certificate's report after the base save. An unselected
		/// rating is stored as null. This method
		/// stores enum values only, never list items, so the saved data does not depend on the
		/// language.
		/// </summary>
		protected override void Save()
		{
			// The base save runs first, and the values below are then written to
			// ScaleConditionReport.
			base.Save();

			// The date is copied as it is, null included.
			CurrentCertificate.ScaleConditionReport.LastPerformedDate = LastPerformedDate;

			CurrentCertificate.ScaleConditionReport.WeighbridgeCondition = WeighbridgeCondition?.Value;
			CurrentCertificate.ScaleConditionReport.DeckCondition = DeckCondition?.Value;
			CurrentCertificate.ScaleConditionReport.RampCondition = RampCondition?.Value;
			CurrentCertificate.ScaleConditionReport.GapCoversCondition = GapCoversCondition?.Value;
			CurrentCertificate.ScaleConditionReport.BumpersCondition = BumpersCondition?.Value;
			CurrentCertificate.ScaleConditionReport.TransitionsCondition = TransitionsCondition?.Value;
			CurrentCertificate.ScaleConditionReport.ApproachCondition = ApproachCondition?.Value;
			// GuardRails stores an OptionalGeneralStateOptions value, unlike its neighbours.
			CurrentCertificate.ScaleConditionReport.GuardRailsCondition = GuardRailsCondition?.Value;
			CurrentCertificate.ScaleConditionReport.FoundationOverallCondition = FoundationOverallCondition?.Value;
			CurrentCertificate.ScaleConditionReport.FoundationDrainageCondition = FoundationDrainageCondition?.Value;
			CurrentCertificate.ScaleConditionReport.LoadCellOverallCondition = LoadCellOverallCondition?.Value;
			CurrentCertificate.ScaleConditionReport.LoadCellWiringCondition = LoadCellWiringCondition?.Value;
			CurrentCertificate.ScaleConditionReport.LoadCellConduitCondition = LoadCellConduitCondition?.Value;
			CurrentCertificate.ScaleConditionReport.LoadCellReceiverCondition = LoadCellReceiverCondition?.Value;
			CurrentCertificate.ScaleConditionReport.LoadCellJunctionBoxCondition = LoadCellJunctionBoxCondition?.Value;
			CurrentCertificate.ScaleConditionReport.CheckRodCondition = CheckRodCondition?.Value;
			CurrentCertificate.ScaleConditionReport.TotalizerCondition = TotalizerCondition?.Value;
			CurrentCertificate.ScaleConditionReport.BearingCondition = BearingCondition?.Value;
			CurrentCertificate.ScaleConditionReport.SuspensionLinkCondition = SuspensionLinkCondition?.Value;
			CurrentCertificate.ScaleConditionReport.HydraulicLineCondition = HydraulicLineCondition?.Value;
			CurrentCertificate.ScaleConditionReport.MechanicalPivotCondition = MechanicalPivotCondition?.Value;
			CurrentCertificate.ScaleConditionReport.IndicatorCondition = IndicatorCondition?.Value;
		}

		/// <summary>
		/// Reloads every rating from ScaleConditionReport, not from Specification, whatever option
		/// the base receives. The lists are rebuilt first so that the lookups find items carrying
		/// the current labels.
		/// </summary>
		public override void Restore(Options option)
		{
			base.Restore(option);

			// Without this rebuild the lookups could run against lists that were never filled, and
			// every rating would come back null.
			UpdateLists();

			// LastPerformedDate has no notifying setter; the ReportUpdated calls made by the
			// rating assignments below raise its change notice.
			LastPerformedDate = CurrentCertificate.ScaleConditionReport.LastPerformedDate;
			// A stored null matches no item, so that rating comes back unselected. A stored value
			// finds the single item with that value, because each list holds every member once.
			WeighbridgeCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.WeighbridgeCondition);
			DeckCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.DeckCondition);
			RampCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.RampCondition);
			GapCoversCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.GapCoversCondition);
			BumpersCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.BumpersCondition);
			TransitionsCondition = TransitionsConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.TransitionsCondition);
			ApproachCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.ApproachCondition);
			GuardRailsCondition = OptionalGeneralStateOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.GuardRailsCondition);
			FoundationOverallCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.FoundationOverallCondition);
			FoundationDrainageCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.FoundationDrainageCondition);
			LoadCellOverallCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.LoadCellOverallCondition);
			LoadCellWiringCondition = LoadCellWiringConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.LoadCellWiringCondition);
			LoadCellConduitCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.LoadCellConduitCondition);
			LoadCellReceiverCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.LoadCellReceiverCondition);
			LoadCellJunctionBoxCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.LoadCellJunctionBoxCondition);
			CheckRodCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.CheckRodCondition);
			TotalizerCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.TotalizerCondition);
			BearingCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.BearingCondition);
			SuspensionLinkCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.SuspensionLinkCondition);
			HydraulicLineCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.HydraulicLineCondition);
			MechanicalPivotCondition = OptionalGeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.MechanicalPivotCondition);
			IndicatorCondition = GeneralConditionOptions.FirstOrDefault(x => x.Value == CurrentCertificate.ScaleConditionReport.IndicatorCondition);
			// Loaded, not changed: the setters above marked the report updated (as in InitializeViewModel).
			IsReportUpdated = false;
		}

		/// <summary>
		/// Shown only when the base allows it and the certificate's PerformScaleConditionReport
		/// flag is set; the view model property of the same name is not read here.
		/// </summary>
		public override bool ShouldDisplay()
		{
			return base.ShouldDisplay() && CurrentCertificate.PerformScaleConditionReport;
		}

		/// <summary>
		/// Empty, so this screen passes no errors up to its parent.
		/// </summary>
		public override void UpdateParentErrors()
		{
		}

		/// <summary>
		/// Empty, so this screen passes no messages up to its parent either.
		/// </summary>
		public override void UpdateParentMessages()
		{
		}

		/// <summary>
		/// Returns an empty sequence, so none of the ratings produce child messages.
		/// </summary>
		public override IEnumerable<Message> GetChildMessages()
		{
			return Enumerable.Empty<Message>();
		}

        /// <summary>
        /// A property separate from CurrentCertificate.PerformScaleConditionReport, which is the
        /// flag ShouldDisplay reads.
        /// </summary>
        public bool PerformScaleConditionReport { get; set; }

		/// <summary>
		/// Called by every rating setter. Besides setting IsReportUpdated, it raises a change
		/// notice for LastPerformedDate, whose auto-property never raises one itself, so bindings
		/// to the date refresh whenever any rating is assigned.
		/// </summary>
		public void ReportUpdated()
		{
		    IsReportUpdated = true;
            RaisePropertyChanged(() => LastPerformedDate);
        }

		private EnumListItem<GeneralConditionOptions> _weighbridgeCondition;
		/// <summary>
		/// Drawn from GeneralConditionOptions. The setter has no equality check, so even assigning
		/// the same item notifies bindings and marks the report updated; every rating property
		/// below follows this pattern.
		/// </summary>
		public EnumListItem<GeneralConditionOptions> WeighbridgeCondition
		{
			get
			{
				return _weighbridgeCondition;
			}
			set
			{
				_weighbridgeCondition = value;
				// The property's own notice is raised before ReportUpdated, so listeners see the
				// new rating before the LastPerformedDate notice arrives.
				RaisePropertyChanged(() => WeighbridgeCondition);
				ReportUpdated();
			}
		}

		/// <summary>
		/// A plain auto-property: assigning it neither raises PropertyChanged nor sets
		/// IsReportUpdated, and its change notice comes only through ReportUpdated.
		/// </summary>
		public DateTime? LastPerformedDate { get; set; }

		private EnumListItem<GeneralConditionOptions> _deckCondition;
		/// <summary>
		/// A GeneralConditionOptions rating. InitializeViewModel seeds it from
		/// Specification.DeckCondition, Restore loads it from ScaleConditionReport.DeckCondition,
		/// and Save writes its enum value back.
		/// </summary>
		public EnumListItem<GeneralConditionOptions> DeckCondition
		{
			get
			{
				return _deckCondition;
			}
			set
			{
				_deckCondition = value;
				RaisePropertyChanged(() => DeckCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _rampCondition;
		/// <summary>
		/// An OptionalGeneralConditionOptions rating, so NA is a valid choice. Storing NA differs
		/// from storing null, which means nothing was selected.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> RampCondition
		{
			get
			{
				return _rampCondition;
			}
			set
			{
				_rampCondition = value;
				RaisePropertyChanged(() => RampCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _gapCoversCondition;
		/// <summary>
		/// Holds an item taken from OptionalGeneralConditionOptions. After each UpdateLists call it
		/// is replaced by the new item with the same value.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> GapCoversCondition
		{
			get
			{
				return _gapCoversCondition;
			}
			set
			{
				_gapCoversCondition = value;
				RaisePropertyChanged(() => GapCoversCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _bumpersCondition;
		/// <summary>
		/// An OptionalGeneralConditionOptions rating with the shared setter pattern: store the
		/// item, notify, then mark the report updated.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> BumpersCondition
		{
			get
			{
				return _bumpersCondition;
			}
			set
			{
				_bumpersCondition = value;
				RaisePropertyChanged(() => BumpersCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<TransitionsConditionOptions> _transitionsCondition;
		/// <summary>
		/// The only rating typed by TransitionsConditionOptions. With just Level and Uneven, it has
		/// no NA choice.
		/// </summary>
		public EnumListItem<TransitionsConditionOptions> TransitionsCondition
		{
			get
			{
				return _transitionsCondition;
			}
			set
			{
				_transitionsCondition = value;
				RaisePropertyChanged(() => TransitionsCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<GeneralConditionOptions> _approachCondition;
		/// <summary>
		/// A GeneralConditionOptions rating, so the only choices are Good, Fair or Poor, or null
		/// when unselected.
		/// </summary>
		public EnumListItem<GeneralConditionOptions> ApproachCondition
		{
			get
			{
				return _approachCondition;
			}
			set
			{
				_approachCondition = value;
				RaisePropertyChanged(() => ApproachCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralStateOptions> _guardRailsCondition;
		/// <summary>
		/// The only rating that uses OptionalGeneralStateOptions, whose list starts with Open. Save
		/// stores its value in ScaleConditionReport.GuardRailsCondition.
		/// </summary>
		public EnumListItem<OptionalGeneralStateOptions> GuardRailsCondition
		{
			get
			{
				return _guardRailsCondition;
			}
			set
			{
				_guardRailsCondition = value;
				RaisePropertyChanged(() => GuardRailsCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _foundationOverallCondition;
		/// <summary>
		/// An OptionalGeneralConditionOptions rating, seeded from Specification or
		/// ScaleConditionReport just like the others in that list.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> FoundationOverallCondition
		{
			get
			{
				return _foundationOverallCondition;
			}
			set
			{
				_foundationOverallCondition = value;
				RaisePropertyChanged(() => FoundationOverallCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _foundationDrainageCondition;
		/// <summary>
		/// An OptionalGeneralConditionOptions rating. A stored NA reloads as the NA item, while a
		/// stored null reloads as no selection.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> FoundationDrainageCondition
		{
			get
			{
				return _foundationDrainageCondition;
			}
			set
			{
				_foundationDrainageCondition = value;
				RaisePropertyChanged(() => FoundationDrainageCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<GeneralConditionOptions> _loadCellOverallCondition;
		/// <summary>
		/// A GeneralConditionOptions rating, so unlike the load cell parts that follow it offers no
		/// NA choice.
		/// </summary>
		public EnumListItem<GeneralConditionOptions> LoadCellOverallCondition
		{
			get
			{
				return _loadCellOverallCondition;
			}
			set
			{
				_loadCellOverallCondition = value;
				RaisePropertyChanged(() => LoadCellOverallCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<LoadCellWiringConditionOptions> _loadCellWiringCondition;
		/// <summary>
		/// The only rating typed by LoadCellWiringConditionOptions, with four choices including NA.
		/// </summary>
		public EnumListItem<LoadCellWiringConditionOptions> LoadCellWiringCondition
		{
			get
			{
				return _loadCellWiringCondition;
			}
			set
			{
				_loadCellWiringCondition = value;
				RaisePropertyChanged(() => LoadCellWiringCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _loadCellConduitCondition;
		/// <summary>
		/// An OptionalGeneralConditionOptions rating; assigning it, even to null, sets
		/// IsReportUpdated.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> LoadCellConduitCondition
		{
			get
			{
				return _loadCellConduitCondition;
			}
			set
			{
				_loadCellConduitCondition = value;
				RaisePropertyChanged(() => LoadCellConduitCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _loadCellReceiverCondition;
		/// <summary>
		/// An OptionalGeneralConditionOptions rating; its item is looked up by value in
		/// InitializeViewModel, UpdateTranslationsLocal and Restore.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> LoadCellReceiverCondition
		{
			get
			{
				return _loadCellReceiverCondition;
			}
			set
			{
				_loadCellReceiverCondition = value;
				RaisePropertyChanged(() => LoadCellReceiverCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _loadCellJunctionBoxCondition;
		/// <summary>
		/// An OptionalGeneralConditionOptions rating that is saved as a nullable enum, never as the
		/// list item.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> LoadCellJunctionBoxCondition
		{
			get
			{
				return _loadCellJunctionBoxCondition;
			}
			set
			{
				_loadCellJunctionBoxCondition = value;
				RaisePropertyChanged(() => LoadCellJunctionBoxCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _checkRodCondition;
		/// <summary>
		/// An OptionalGeneralConditionOptions rating; a null here becomes a null CheckRodCondition
		/// in the report on Save.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> CheckRodCondition
		{
			get
			{
				return _checkRodCondition;
			}
			set
			{
				_checkRodCondition = value;
				RaisePropertyChanged(() => CheckRodCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _totalizerCondition;
		/// <summary>
		/// An OptionalGeneralConditionOptions rating with the shared store, notify and mark-updated
		/// setter.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> TotalizerCondition
		{
			get
			{
				return _totalizerCondition;
			}
			set
			{
				_totalizerCondition = value;
				RaisePropertyChanged(() => TotalizerCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _bearingCondition;
		/// <summary>
		/// An OptionalGeneralConditionOptions rating; relabelling on a language change keeps its
		/// value and swaps in the new item.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> BearingCondition
		{
			get
			{
				return _bearingCondition;
			}
			set
			{
				_bearingCondition = value;
				RaisePropertyChanged(() => BearingCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _suspensionLinkCondition;
		/// <summary>
		/// An OptionalGeneralConditionOptions rating; when Specification supplies null, the value
		/// saved in ScaleConditionReport fills it during initialisation.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> SuspensionLinkCondition
		{
			get
			{
				return _suspensionLinkCondition;
			}
			set
			{
				_suspensionLinkCondition = value;
				RaisePropertyChanged(() => SuspensionLinkCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _hydraulicLineCondition;
		/// <summary>
		/// An OptionalGeneralConditionOptions rating, read back from
		/// ScaleConditionReport.HydraulicLineCondition by Restore.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> HydraulicLineCondition
		{
			get
			{
				return _hydraulicLineCondition;
			}
			set
			{
				_hydraulicLineCondition = value;
				RaisePropertyChanged(() => HydraulicLineCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<OptionalGeneralConditionOptions> _mechanicalPivotCondition;
		/// <summary>
		/// The last of the fourteen OptionalGeneralConditionOptions ratings.
		/// </summary>
		public EnumListItem<OptionalGeneralConditionOptions> MechanicalPivotCondition
		{
			get
			{
				return _mechanicalPivotCondition;
			}
			set
			{
				_mechanicalPivotCondition = value;
				RaisePropertyChanged(() => MechanicalPivotCondition);
				ReportUpdated();
			}
		}

		private EnumListItem<GeneralConditionOptions> _indicatorCondition;
		/// <summary>
		/// The last of the five GeneralConditionOptions ratings; its setter, like all the others,
		/// ends by calling ReportUpdated.
		/// </summary>
		public EnumListItem<GeneralConditionOptions> IndicatorCondition
		{
			get
			{
				return _indicatorCondition;
			}
			set
			{
				_indicatorCondition = value;
				RaisePropertyChanged(() => IndicatorCondition);
				ReportUpdated();
			}
		}
	}
}
