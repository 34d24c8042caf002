using System;
using System.Collections.Generic;
using System.ComponentModel;
using Castle.Windsor;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.Models;
using EccentricityTestSpecification = PRIRONOR.Certificates.ACC.Models.EccentricityTestSpecification;
using RepeatabilityTestSpecification = PRIRONOR.Certificates.ACC.Models.RepeatabilityTestSpecification;
using TemperatureTestSpecification = PRIRONOR.Certificates.ACC.Models.TemperatureTestSpecification;

namespace NorreRo.Dkd
{
    /// <summary>
    /// What a calibration keeps for the next calibration of the same device: its display and
    /// temperature settings, the annexes and tolerances chosen, and each test's points. The lists
    /// start empty, so callers add or enumerate without a null check.
    /// </summary>
    [Serializable]
    public class DkdSpecificationData : WeighingSpecificationData, IDkdSpecificationData
    {
        public DkdSpecificationData()
        {
            SelectedAnnexes = new List<NorreRo.Dkd.Models.Annex>();
            AdditionalEoiPoints = new List<ErrorOfIndicationPointSpecification>();
            CustomerEccentricitySpecs = new List<CustomerToleranceEccentricityPointSpecification>();
            CustomerErrorOfIndicationSpecs = new List<CustomerToleranceErrorOfIndicationPointSpecification>();
            CustomerRepeatabilitySpecs = new List<CustomerToleranceRepeatabilityPointSpecification>();
            EccentricitySpecs = new List<EccentricityTestSpecification>();
            ErrorOfIndicationSpecs = new List<ErrorOfIndicationTestSpecification>();
            RepeatabilitySpecs = new List<RepeatabilityTestSpecification>();
            TemperatureSpecs = new List<TemperatureTestSpecification>();
        }

        public override string Version
        {
            get { return "1.0.0.0"; }
        }

        public bool UseMaxNMinusD { get; set; }
        public NorreRo.Dkd.Models.DisplayMode DisplayMode { get; set; }
        public double? HighResolutionValue { get; set; }
        public double TemperatureCoefficient { get; set; }
        public List<NorreRo.Dkd.Models.Annex> SelectedAnnexes { get; set; }
        public NorreRo.Dkd.Models.ToleranceType SelectedToleranceAnnex { get; set; }
        public double? RequiredWeighingAccuracy { get; set; }
        public double? SafetyFactor { get; set; }
        public double? SmallestNetWeight { get; set; }
        public List<ErrorOfIndicationPointSpecification> AdditionalEoiPoints { get; set; }
        public int NumberOfErrorOfIndicationPoints { get; set; }
        public List<CustomerToleranceEccentricityPointSpecification> CustomerEccentricitySpecs { get; set; }
        public List<CustomerToleranceErrorOfIndicationPointSpecification> CustomerErrorOfIndicationSpecs { get; set; }
        public List<CustomerToleranceRepeatabilityPointSpecification> CustomerRepeatabilitySpecs { get; set; }
        public List<EccentricityTestSpecification> EccentricitySpecs { get; set; }
        public List<ErrorOfIndicationTestSpecification> ErrorOfIndicationSpecs { get; set; }
        public List<RepeatabilityTestSpecification> RepeatabilitySpecs { get; set; }
        public List<TemperatureTestSpecification> TemperatureSpecs { get; set; }

        /// <summary>
        /// The specification stops being used once a screen's entries differ from it, as the
        /// change comparer registered for that screen (method, device) tells.
        /// </summary>
        public override void VerifyChanges(INotifyPropertyChanged viewModel)
        {
            var comparerType = typeof(IChangeComparer<,>).MakeGenericType(viewModel.GetType(), typeof(DkdSpecificationData));
            var container = ServiceLocator.Current.GetInstance<IWindsorContainer>();
            if (!container.Kernel.HasComponent(comparerType))
            {
                return;
            }

            var comparer = container.Resolve(comparerType);
            if (((bool?)comparerType.GetMethod("Compare").Invoke(comparer, new object[] { viewModel, this })).GetValueOrDefault())
            {
                ShouldUse = false;
            }

            container.Release(comparer);
        }
    }

    /// <summary> An error-of-indication point: its load and tare. </summary>
    [Serializable]
    public class ErrorOfIndicationPointSpecification
    {
        public double? TestLoad { get; set; }
        public double? Tare { get; set; }
    }

    /// <summary> The points of one error-of-indication test. </summary>
    [Serializable]
    public class ErrorOfIndicationTestSpecification
    {
        public ErrorOfIndicationTestSpecification()
        {
            ErrorOfIndicationTestPoints = new List<ErrorOfIndicationPointSpecification>();
        }

        public List<ErrorOfIndicationPointSpecification> ErrorOfIndicationTestPoints { get; set; }
    }

    /// <summary> The customer's eccentricity tolerance. </summary>
    [Serializable]
    public class CustomerToleranceEccentricityPointSpecification
    {
        public NumberDisplay Tolerance { get; set; }
    }

    /// <summary> The customer's tolerance at an error-of-indication load and tare. </summary>
    [Serializable]
    public class CustomerToleranceErrorOfIndicationPointSpecification
    {
        public NumberDisplay TestLoad { get; set; }
        public NumberDisplay Tare { get; set; }
        public NumberDisplay Tolerance { get; set; }
    }

    /// <summary> The customer's tolerance at a repeatability load. </summary>
    [Serializable]
    public class CustomerToleranceRepeatabilityPointSpecification
    {
        public NumberDisplay TestLoad { get; set; }
        public NumberDisplay Tolerance { get; set; }
    }
}
