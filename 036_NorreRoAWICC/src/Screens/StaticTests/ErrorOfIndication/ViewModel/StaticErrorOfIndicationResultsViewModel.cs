/*
 * Shows the overall outcome of a static error-of-indication test and whether its indications carry
 * tolerances. Initialize reads both from the test DTO, and SetData later refreshes only the
 * result. Save keeps nothing and reports success.
 */
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication.ViewModel
{
  public class StaticErrorOfIndicationResultsViewModel : HubValidableModel, IScreenElement, IInitializable
  {
    #region Fields

    private bool _isDisposed;

    #endregion Fields

    #region Propeties

    public ViewModelProperty<TestResult> Result { get; } = new ViewModelProperty<TestResult>(ViewModelPropertyOptions.Monitored);

    public ViewModelProperty<bool> HasTolerance { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.Monitored);

    #endregion Propeties

    #region Constructors

    public StaticErrorOfIndicationResultsViewModel(Castle.Core.Logging.ILogger logger, StaticErrorOfIndicationTranslations translations)
      : base(logger, translations) { }

    #endregion

    #region Implementation of IScreenElement

    public async Task Initialize(SEOITestDto dto)
    {
      if (dto == null)
        throw new ArgumentNullException(nameof(dto));

      Result.Value = dto.Results.Result;
      // Unlike the execution step, which needs only one item with an MPE, this needs every
      // indication to have an MPE; for example, two of three gives false, and an empty list gives
      // true.
      HasTolerance.Value = dto.Execution.Indications.All(d => d.Value.MPE.HasValue);

      await Task.CompletedTask.ConfigureAwait(false);
    }

    /// <summary>
    /// Only the result is refreshed here; HasTolerance keeps the value set by Initialize.
    /// </summary>
    public void SetData(SEOITestDto dto)
    {
      if (dto == null)
        throw new ArgumentNullException(nameof(dto));

      Result.Value = dto.Results.Result;
    }

    #region IDisposable implementation

    protected override void Dispose(bool disposing)
    {
      // Only a flag is set, since there is nothing of its own to release; base.Dispose runs on
      // every call.
      if (!_isDisposed)
      {
        _isDisposed = true;
      }

      base.Dispose(disposing);
    }

    #endregion IDisposable implementation

    /// <summary>
    /// Nothing to persist, so it always reports success.
    /// </summary>
    public Task<bool> Save(CancellationToken cancellationToken)
    {
      return Task.FromResult(true);
    }

    #endregion
  }
}
