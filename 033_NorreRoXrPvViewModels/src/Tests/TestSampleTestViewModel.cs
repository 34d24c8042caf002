using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

namespace NorreRo.XrPv.ViewModels.Tests
{
    /// <summary>
    /// The final screen's test step: the certificate's test samples (taken from the
    /// specification), each with the certification the technician records for it; saving writes
    /// the certifications back to the samples of the same number.
    /// </summary>
    public class TestSampleTestViewModel : XrPvBaseTestViewModel
    {
        public TestSampleTestViewModel(BaseTestRunViewModel<IXrPvCertificate> baseViewModel, int position)
            : base(baseViewModel, position)
        {
            Samples = new ObservableCollection<TestSampleViewModel>();
            if (CurrentCertificate == null) return;
            foreach (var sample in CurrentCertificate.TestSamples.OrderBy(x => x.Number))
            {
                var sampleViewModel = new TestSampleViewModel(this) { Number = sample.Number, Certification = sample.Certification };
                Samples.Add(sampleViewModel);
                sampleViewModel.AttachToParent();
            }
        }

        public ObservableCollection<TestSampleViewModel> Samples { get; }

        public override List<BaseValidatingViewModel> Children => new List<BaseValidatingViewModel>(Samples);

        public override void Save()
        {
            foreach (var sampleViewModel in Samples)
            {
                foreach (var sample in CurrentCertificate.TestSamples.Where(x => x.Number == sampleViewModel.Number))
                {
                    sample.Certification = sampleViewModel.Certification;
                }
            }
        }
    }

    /// <summary>
    /// One test sample on the final screen.
    /// </summary>
    public class TestSampleViewModel : XrPvBaseReadingViewModel<TestSampleTestViewModel>
    {
        private string _certification;

        public TestSampleViewModel(TestSampleTestViewModel testViewModel) : base(testViewModel)
        {
        }

        public int Number { get; set; }

        public string Certification
        {
            get => _certification;
            set
            {
                _certification = value;
                RaisePropertyChanged(() => Certification);
            }
        }
    }
}
