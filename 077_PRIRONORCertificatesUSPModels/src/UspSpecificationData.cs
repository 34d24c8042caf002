/*
 * Holds the USP part of a weighing specification: the selected tests, the number of EoI points,
 * lists of eccentricity, error-of-indication and sensitivity specs, and terminal details.
 * UspCertificate.StoreSpecificationData fills it, and LoadSpecification obtains one through Load.
 * VerifyChanges compares it with a view model and clears ShouldUse when the comparer reports true.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models
{
    [Serializable]
    public class UspSpecificationData : WeighingSpecificationData 
    {
        /// <summary>
        /// TestLoad is 0.0 when the eccentricity test had no actual load.
        /// </summary>
        public class EccentricityTestSpecification
        {
            public bool UseTare { get; set; }
            public double TestLoad { get; set; }
            public string PlatterShape { get; set; }
        }

        /// <summary>
        /// The point list is created empty, so points can be added straight away.
        /// </summary>
        public class ErrorOfIndicationTestSpecification
        {
            public ErrorOfIndicationTestSpecification()
            {
                ErrorOfIndicationTestPoints = new List<ErrorOfIndicationPointSpecification>();
            }

            public List<ErrorOfIndicationPointSpecification> ErrorOfIndicationTestPoints { get; set; }
        }

        public class RepeatabilityTestSpecification
        {
            public double TestLoad { get; set; }
            public int NumberOfReadings { get; set; }
        }

        /// <summary>
        /// Both values stay null where the reading had no tare or test load.
        /// </summary>
        public class ErrorOfIndicationPointSpecification
        {
            public double? Tare { get; set; }
            public double? TestLoad { get; set; }
        }

        /// <summary>
        /// StoreSpecificationData sets only TestLoad, so UseTare and Tare keep their defaults
        /// there.
        /// </summary>
        public class SensitivityTestSpecification
        {
            public bool UseTare { get; set; }
            public double? Tare { get; set; }
            public double? TestLoad { get; set; }
        }

        public class TerminalSpecification
        {
            public string TerminalAssetNumber { get; set; }
            public string TerminalModel { get; set; }
            public string TerminalSerialNumber { get; set; }
        }

        /// <summary>
        /// Every list and the terminal record are created here, so StoreSpecificationData can clear
        /// and fill them without null checks.
        /// </summary>
        public UspSpecificationData()
        {
            EccentricitySpecs = new List<EccentricityTestSpecification>();
            ErrorOfIndicationSpecs = new List<ErrorOfIndicationTestSpecification>();
            SelectedAccuracyTests = new List<Test>();
            SensitivitySpecs = new List<SensitivityTestSpecification>();
            TerminalSpecData = new TerminalSpecification();
        }

        /// <summary>
        /// A fixed string, independent of the assembly version that UspCertificate records in
        /// ModelVersion.
        /// </summary>
        public override string Version
        {
            get 
            {
                return "1.0.0.0";
            }
        }
        public List<Test> SelectedAccuracyTests { get; set; }
        public int NumberOfErrorOfIndicationPoints { get; set; }
        public List<EccentricityTestSpecification> EccentricitySpecs { get; set; }
        public List<ErrorOfIndicationTestSpecification> ErrorOfIndicationSpecs { get; set; }
        public List<SensitivityTestSpecification> SensitivitySpecs { get; set; }
        public TerminalSpecification TerminalSpecData { get; set; }

        /// <summary>
        /// The comparer comes from a factory through the service locator and is released
        /// afterwards. Only an exact true result clears ShouldUse, and this method never sets it
        /// back to true.
        /// </summary>
        public override void VerifyChanges(System.ComponentModel.INotifyPropertyChanged viewModel)
        {
            var changeComparerFactory = CommonServiceLocator.ServiceLocator.Current.GetInstance<Common.Models.IChangeComparerFactory>();
            var comparer = changeComparerFactory.CreateComparer<System.ComponentModel.INotifyPropertyChanged, UspSpecificationData>();
            if (comparer.Compare(viewModel, this) == true)
                ShouldUse = false;
            changeComparerFactory.ReleaseComparer(comparer);
        }
    }
}
