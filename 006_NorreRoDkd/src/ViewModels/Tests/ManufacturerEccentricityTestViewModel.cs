/*
 * An eccentricity test with no behaviour of its own, passing its arguments straight to the base
 * constructor and giving ManufacturerEccentricityTestViewModelValidator a distinct type to target.
 */
using PRIRONOR.Certificates.Common.Models;using System;
using PRIRONOR.Certificates.Common;
using System.Windows.Controls;
using NorreRo.Core.ViewModels;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class ManufacturerEccentricityTestViewModel : EccentricityTestViewModel
    {
        public ManufacturerEccentricityTestViewModel(BaseTestRunViewModel<NorreRo.Dkd.Models.IDkdCertificate> baseViewModel, int position, NorreRo.Dkd.Models.TestLoad testLoad) : base(baseViewModel, position, testLoad) { }
    }
}
