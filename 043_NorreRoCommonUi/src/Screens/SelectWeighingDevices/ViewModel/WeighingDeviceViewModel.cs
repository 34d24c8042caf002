/*
 * Wraps one weighing device DTO as a selectable list row. The constructor maps the DTO's opinions
 * to messages and records their highest severity. When that severity is Error, the Selected
 * property is disabled. Later changes to Selected are forwarded as SelectionChanged, and Dispose
 * removes that forwarding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
namespace NorreRo.CommonUi.Screens.SelectWeighingDevices.ViewModel
{
	public class WeighingDeviceViewModel : NorreRo.Engine.ViewModels.ViewModel
	{
		private bool _disposed;
		private List<OpinionMessage> _opinions;
		private readonly IOpinionMapper _opinionMapper;

		public event EventHandler<EventArgs> SelectionChanged;

		public WeighingDeviceDto Dto { get; }
		public OpinionSeverity? MessageSeverity { get; private set; }
		/// <summary>
		/// The list is sorted again on every read, with the highest severity first.
		/// </summary>
		public IEnumerable<OpinionMessage> Opinions => _opinions.OrderByDescending(x => x.Severity);
		public bool HasError => MessageSeverity == OpinionSeverity.Error;

		public ViewModelProperty<bool> Selected { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.TrackChanges);
		/// <summary>
		/// Enabled starts as true. Its initial value is what the workspace restores when a
		/// selection limit is lifted.
		/// </summary>
		public ViewModelProperty<bool> Enabled { get; } = new ViewModelProperty<bool>(true, ViewModelPropertyOptions.TrackChanges);

		public WeighingDeviceViewModel(WeighingDeviceDto dto, IOpinionMapper opinionMapper)
		{
			Dto = dto ?? throw new ArgumentNullException(nameof(dto));
			_opinionMapper = opinionMapper ?? throw new ArgumentNullException(nameof(opinionMapper));

			// If the DTO has no opinion list, an empty one is used, so Opinions never sees null.
			_opinions = dto.Opinions?.Select(x => _opinionMapper.MapOpinion(x)).ToList()
						?? new List<OpinionMessage>();

			// The value is null when the DTO's opinions are null or empty. Otherwise it is the
			// largest Severity by enum order, taken from the raw DTO opinions rather than the
			// mapped messages.
			MessageSeverity = dto.Opinions?.Count > 0 ? dto.Opinions.Max(x => x.Severity) : (OpinionSeverity?)null;

			Selected.AfterChange += SelectionChangedHandler;
			// A row whose worst opinion is an Error cannot be selected, although it stays in the
			// list.
			Selected.IsEnabled = !HasError;
		}

		private void SelectionChangedHandler(object sender, AfterChangeEventArgs e)
		{
			SelectionChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// The flag is set only on a disposing call, so a later Dispose(true) still unhooks the
		/// handler once.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					Selected.AfterChange -= SelectionChangedHandler;
					_disposed = true;
				}
			}

			base.Dispose(disposing);
		}
	}
}
