/*
 * Declares the test-points view model for dynamic load calibration. It loads values from an
 * article calibration DTO and takes an optional pre-weight. It writes its values into a
 * modify-article-calibration command and reports whether the test load is valid.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel.Models
{
    public interface IDTLCTestPointsViewModel : IValidable, IChangeableElement, IChangeable, IDisposable
    {
        Task Initialize(CancellationToken cancellationToken);

        void SetPreWeight(decimal? preWeight);

        void SetValues(ArticleCalibrationDto calibration);

        void FillCommand(ModifyArticleCalibrationCommand command);

        void SetReadOnlyFlag(bool setFlag);

        void ClearValues();

        bool TestLoadValid { get; }
    }
}
