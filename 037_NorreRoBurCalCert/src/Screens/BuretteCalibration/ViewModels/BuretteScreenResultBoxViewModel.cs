/*
 * Shows calculation results for the 10, 50 and 100 weight categories, each in its own result
 * holder. Refresh passes the matching part of a calculations DTO to each holder, and passes null
 * to all three when the DTO itself is null. Clear resets the holders, and Dispose releases them
 * once.
 */
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.BurCalCert.Screens.BuretteCalibration.ViewModels
{
    public class BuretteScreenResultBoxViewModel : ViewModel
    {
        public BuretteScreenResultBoxViewModelResultData Result10 { get; } = new();
        public BuretteScreenResultBoxViewModelResultData Result50 { get; } = new();
        public BuretteScreenResultBoxViewModelResultData Result100 { get; } = new();

        private bool _disposedValue;

        public BuretteScreenResultBoxViewModel(){}

        public void Refresh(BuretteCalibrationCalculationsDto dto)
        {
            Result10.Update(dto?.WeightAt10);
            Result50.Update(dto?.WeightAt50);
            Result100.Update(dto?.WeightAt100);            
        }

        public void Clear()
        {
            Result10.Clear();
            Result50.Clear();
            Result100.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    Result10.Dispose();
                    Result50.Dispose();
                    Result100.Dispose();
                }
                _disposedValue = true;
            }

            // base.Dispose runs on every call, while the three holders are released only on the
            // first.
            base.Dispose(disposing);
        }
    }
}
