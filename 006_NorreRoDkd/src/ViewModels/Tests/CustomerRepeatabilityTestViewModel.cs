using NorreRo.Dkd.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class CustomerRepeatabilityTestViewModel : RepeatabilityTestViewModel
    {
        public CustomerRepeatabilityTestViewModel(BaseTestRunViewModel<IDkdCertificate> baseViewModel, int position, TestLoad testLoad)
            : base(baseViewModel, position, testLoad)
        {
        }

        protected override void UpdateNumberOfReadingsList(double loadInKg)
        {
            // Number of readings should be at most 10 for EURAMET, 15 otherwise
            int maxReadings = IsEuramet ? 10 : 15;
            // When adjusted to EURAMET, anything less than 100 kg can have 5 - 10 readings, otherwise 3 - count
            int minReadings = IsEuramet && loadInKg < 100 ? 5 : 3;
            NumberOfReadingsList.Clear();
            for (int i = minReadings; i <= maxReadings; i++)
            {
                NumberOfReadingsList.Add(i);
            }
            
            // Loads below 100 kg default to 6 readings, and 100 kg or more to 3. Both defaults
            // fall inside every list built above; for example, EURAMET at 50 kg gives 5–10.
            NumberOfReadings = loadInKg < 100 ? 6 : 3;
        }
    }
}
