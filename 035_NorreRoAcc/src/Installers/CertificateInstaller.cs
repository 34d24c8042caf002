/*
 * Registers the ACC application's components in a Castle Windsor container and defines a comparer
 * that reports whether the certificate being edited differs from specification data loaded from an
 * SCC file. DoInstall first registers AccRegistry with the core proxy, then runs installers from
 * other assemblies, then registers its own factory, repository, enum mappers, AutoMapper profile,
 * reason descriptions and dialog view model, and finally the dialog groups through
 * InstallerHelper. SpecificationChangeComparer checks one set of fields for a DeviceViewModel and
 * another for a MethodViewModel. Each mismatch is OR-ed into a nullable result, and any other
 * source gives null.
 */
using System;
using System.ComponentModel;
using Component = Castle.MicroKernel.Registration.Component;
using System.Linq;

using AutoMapper;

using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.Windsor.Installer;

using NorreRo.Acc.ViewModels;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcOptOutDialog.ViewModel;
using NorreRo.CommonUi.Services.Screens;
using NorreRo.Common.Application;
using NorreRo.Core;
using NorreRo.Core.Processes;

using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.ACC.Models.OrphanData;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using MT.CastleWindsor.Extensions;
using PRIRONOR.TD.Contracts;
using PRIRONOR.ValueMap.EnumConverting;

namespace NorreRo.Acc.Installers
{
    public class CertificateInstaller : SafeWindsorInstaller
    {
        #region Methods

        protected override void DoInstall(IWindsorContainer container, Castle.MicroKernel.SubSystems.Configuration.IConfigurationStore store)
        {
            NorreRo.Core.Proxy.Current.Register<AccRegistry>();

            // Installs every Windsor installer found in the assembly that contains
            // SharedInstaller. These external installers run before this method's own
            // registrations.
            container.Install(FromAssembly.Containing<SharedInstaller>());
            container.Install(FromAssemblyOrdered.Containing<PRIRONOR.Certificates.ACC.Installers.WindsorInstaller>());
            container.Install(new NorreRo.CommonUi.Installers.CommonComponentsInstaller());

            container.Register(Component.For<IChangeComparer<INotifyPropertyChanged, AccSpecificationData>>().ImplementedBy<SpecificationChangeComparer>());
            container.Register(Component.For<ICertificateFactory>().ImplementedBy<AccCertificateFactory>().LifestyleSingleton());
            // A single AccCertificateConfigurationRepository singleton is exposed under both
            // interfaces through Forward, so resolving either service yields the same instance.
            container.Register(Component.For<IWeighingDeviceConfigurationRepository>().Forward<ICertificateConfigurationRepository>().ImplementedBy<AccCertificateConfigurationRepository>().LifestyleSingleton());

            // Every class in this assembly that implements a closed IEnumMapper<,> is registered
            // as a singleton under that base interface. The non-generic EnumMapper is marked
            // IsFallback, so any other registration for that service takes precedence over it.
            container.Register(Classes.FromThisAssembly().BasedOn(typeof(IEnumMapper<,>)).WithServiceBase().LifestyleSingleton(),
                               Component.For<Common.Application.EnumConverters.IEnumMapper>().ImplementedBy<Common.Application.EnumConverters.EnumMapper>().IsFallback().LifestyleSingleton(),
                               Component.For<Profile>().ImplementedBy<AccProfile>().LifestyleSingleton());

            // Each IReasonDescriptions<,> implementation in this assembly is registered under all
            // its interfaces. The opt-out dialog view model is transient, so every resolve creates
            // a new instance.
            container.Register(Classes.FromThisAssembly()
                                      .BasedOn(typeof(CommonUi.Services.Screens.IReasonDescriptions<,>))
                                      .WithServiceAllInterfaces()
                                      .LifestyleSingleton(),
                               Component.For<CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcOptOutDialog.ViewModel.LmdcOptOutDialogViewModel<CaptureMethodChangeReasonEnum>>()
                                        .ImplementedBy<AccLmdcOptOutDialogViewModel>()
                                        .LifestyleTransient());

            InstallerHelper.InstallBusyDialog(container);
            InstallerHelper.InstallCaptureMethodSwitchDialogs(container);
            InstallerHelper.InstallAttemptLimitationDialogs(container);
            InstallerHelper.InstallAuditabilityDialog(container);
            InstallerHelper.InstallCancelTestDialog(container);
        }

        #endregion Methods
    }

    /// <summary>
    /// The ChangeComparer for comparing current certificate and the selected SCC file.
    /// </summary>
    public class SpecificationChangeComparer : IChangeComparer<INotifyPropertyChanged, AccSpecificationData>
    {
        /// <summary>
        /// Compare the two objects.
        /// </summary>
        /// <param name="source">current active ViewModel</param>
        /// <param name="target">original values are loaded from SCC File</param>
        /// <returns>true: if different and view saml shows</returns>
        public bool? Compare(INotifyPropertyChanged source, AccSpecificationData target)
        {
            // now if source and target are different then return validity as true; because annex is the only thing cal be changed
            bool? res = null;
            // The as cast gives null when the source is not an AccBaseViewModel. A null source
            // also fails both type checks below, so res stays null, meaning "not compared" as
            // distinct from false, "no change".
            AccBaseViewModel accBaseViewModel = source as AccBaseViewModel;
            if (accBaseViewModel is DeviceViewModel)
            {
                #region Device Tests

                // The pattern res |= cond ? true : res turns res to true on a mismatch and
                // otherwise leaves it as it was, and once true it stays true. For example, if only
                // the display mode differs, res goes from false to true at that check, and every
                // later equal field ORs res with itself.
                res = false;

                // Is Maximum Limit is changed then return true.
                res |= accBaseViewModel.CurrentCertificate.Device.IsMaxNMinusD != target.UseMaxNMinusD ? true : res;
                res |= accBaseViewModel.CurrentCertificate.SelectedDisplayMode != target.DisplayMode ? true : res;

                // Check whether the high resolution mode is changed
                res |= !accBaseViewModel.CurrentCertificate.Device.HighResolutionValue.AlmostEqual(target.HighResolutionValue) ? true : res;

                // Check whether the temperature is changed.
                res |= !accBaseViewModel.CurrentCertificate.TemperatureCoefficient.AlmostEqual(target.TemperatureCoefficient) ? true : res;
                res |= !accBaseViewModel.CurrentCertificate.TemperatureRange.AlmostEqual(target.TemperatureRange) ? true : res;
                // The unit strings are compared ordinally and ignoring case, so "kg" and "KG"
                // count as unchanged, and two null units count as equal.
                res |= !string.Equals(accBaseViewModel.CurrentCertificate.TemperatureUnitOfMeasure, target.TemperatureUnitOfMeasure, StringComparison.OrdinalIgnoreCase) ? true : res;

                // Verification Done:

                if (accBaseViewModel.CurrentCertificate.Device.Ranges.GetNotFilteredItems().Count() != target.DeviceRanges.Count)
                    res = true;

                // Partial calibration is compared with the Equals of the current value.
                res |= !accBaseViewModel.CurrentCertificate.Device.UsePartialCalibration.Equals(target.PartialCalibrationSpec) ? true : res;

                // The static object.Equals treats two nulls as equal and one null as a change;
                // otherwise it defers to the Equals of PreTestSettings.
                res |= !Equals(accBaseViewModel.CurrentCertificate.Device.PreTestSettings, target.PreTestSpecification) ? true : res;

                // V&AV: Substitude Used or not.
                res |= accBaseViewModel.CurrentCertificate.UseSubstitutionMethod != target.UseSubstitutionMethod ? true : res;

                // The count check above uses only the not-filtered ranges, while this per-range
                // comparison runs only when the full Ranges count equals the target count.
                if (accBaseViewModel.CurrentCertificate.Device.Ranges.Count == target.DeviceRanges.Count)
                {
                    for (int index = 0; index < accBaseViewModel.CurrentCertificate.Device.Ranges.Count; index++)
                    {
                        PRIRONOR.Certificates.Common.Models.Range rangeCurrent = accBaseViewModel.CurrentCertificate.Device.Ranges[index];
                        // Ranges are matched by Number rather than by position. First throws
                        // InvalidOperationException if no target range has that Number.
                        RangeSpecification rangeTarget = target.DeviceRanges.First(x => x.Number == rangeCurrent.Number);

                        // Only each range's Verification value is compared here.
                        res |= !rangeCurrent.Verification.AlmostEqual(rangeTarget.Verification) ? true : res;
                    }
                }

                #endregion Device Tests
            }
            else if (accBaseViewModel is MethodViewModel)
            {
                #region Method Tests

                // This cast is needed only for reading ImportSccDataSelected below.
                MethodViewModel methodViewModel = accBaseViewModel as MethodViewModel;

                res = false;

                // SmartCalTest has changed.
                res |= accBaseViewModel.CurrentCertificate.UseSmartCalTest != target.UseSmartCalTest ? true : res;

                // interested only in this case because in ACC1 there is a rule for max 2 annexes. That at least will be checked. That a user does not exceed it.
                // We will notice annexes are deselected.
                res |= accBaseViewModel.CurrentCertificate.SelectedAnnexes.Count != target.SelectedAnnexes.Count ? true : res;

                // If annex "Class II Uncertainty Budget" and "Add U(acc)   to   U(Sample )" and when Import SCC, see also MessageCode.DIALOG_ACCDIALOG110
                res |= accBaseViewModel.CurrentCertificate.SelectedAnnexes.Any(x => !target.SelectedAnnexes.Contains(x)) ? true : res;
                // A tolerance annex change counts only in this one combination: the current annex
                // is Class_II_Uncertainty_Budget, the file has Add_U_acc_to_U_Sample, and SCC
                // import is not selected. Any other tolerance annex difference leaves res
                // untouched.
                if (accBaseViewModel.CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Class_II_Uncertainty_Budget &&
                    target.SelectedToleranceAnnex == ToleranceType.Add_U_acc_to_U_Sample && !methodViewModel.ImportSccDataSelected)
                {
                    res |= accBaseViewModel.CurrentCertificate.SelectedToleranceAnnex != target.SelectedToleranceAnnex ? true : res;
                }

                // Requirement: AdditionalPoints.
                res |= accBaseViewModel.CurrentCertificate.AdditionalPoints.Count != target.AdditionalEoiPoints.Count ? true : res;

                // When the weighing accuracy has been changed to "Unknown"
                res |= !accBaseViewModel.CurrentCertificate.RequiredWeighingAccuracy.AlmostEqual(target.RequiredWeighingAccuracy) ? true : res;
                // The As Found and As Left safety factors and the smallest net weight are compared
                // with AlmostEqual, like the other numeric fields.
                res |= !accBaseViewModel.CurrentCertificate.SafetyFactorAsFound.AlmostEqual(target.SafetyFactorAsFound) ? true : res;
                res |= !accBaseViewModel.CurrentCertificate.SafetyFactorAsLeft.AlmostEqual(target.SafetyFactorAsLeft) ? true : res;
                res |= !accBaseViewModel.CurrentCertificate.SmallestNetWeight.AlmostEqual(target.SmallestNetWeight) ? true : res;
                // The current flag is compared with the target's UseUnknowkSmallestNetWeight
                // property.
                res |= accBaseViewModel.CurrentCertificate.UseUnknownSmallestNetWeight != target.UseUnknowkSmallestNetWeight ? true : res;

                // Additional points are compared by position and only when both lists have the
                // same length. A count mismatch was already recorded above.
                if (accBaseViewModel.CurrentCertificate.AdditionalPoints.Count == target.AdditionalEoiPoints.Count)
                {
                    for (int index = 0; index < accBaseViewModel.CurrentCertificate.AdditionalPoints.Count; index++)
                    {
                        var eoiPoint = accBaseViewModel.CurrentCertificate.AdditionalPoints[index];
                        // A missing or null target element at this index is treated as a change.
                        var eoiTarget = target.AdditionalEoiPoints.Count <= index ? null : target.AdditionalEoiPoints[index];
                        if (eoiTarget == null)
                            res = true;
                        else
                        {
                            res |= !eoiPoint.Tare.AlmostEqual(eoiTarget.Tare) ? true : res;
                            // The current point's Load is compared with the target's TestLoad, and
                            // its Tare with the target's Tare.
                            res |= !eoiPoint.Load.AlmostEqual(eoiTarget.TestLoad) ? true : res;
                        }
                    }
                }

                res |= accBaseViewModel.CurrentCertificate.NumberOfErrorOfIndicationPoints != target.NumberOfErrorOfIndicationPoints ? true : res;
                // The error of indication and repeatability options are compared through their own
                // Equals with the specification objects from the file.
                res |= !accBaseViewModel.CurrentCertificate.ErrorOfIndicationOptions.Equals(target.AdditionalErrorOfIndicationSpecification) ? true : res;
                res |= !accBaseViewModel.CurrentCertificate.RepeatabilityOptions.Equals(target.RepeatabilitySpecification) ? true : res;

                #endregion Method Tests
            }

            // The result is true when any checked field differs, false when a device or method
            // view model matched on every check, and null when the source is neither.
            return res;
        }
    }
}
