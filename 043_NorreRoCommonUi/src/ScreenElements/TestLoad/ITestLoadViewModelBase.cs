using System;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.ScreenElements.TestLoad
{
	/// <summary>
	///  An interface to be implemented by the models created for the TestLoadViewModel class, and inheritors.
	/// </summary>
	public interface ITestLoadViewModelBase : IDisposable
	{
		/// <inheritdoc cref="TestLoadViewModelBase.ClipValueToMin" />
		bool ClipValueToMin { get; set; }

		/// <inheritdoc cref="TestLoadViewModelBase.ClipValueToMax" />
		bool ClipValueToMax { get; set; }

		/// <inheritdoc cref="TestLoadViewModelBase.ClipValueToMinMax" />
		bool ClipValueToMinMax { get; set; }

		/// <summary>
		/// Identifies the test point that this load belongs to.
		/// </summary>
		TestPointId PointId { get; }

		TestLoadDto TestLoad { get; }

		/// <inheritdoc cref="WorkspaceModel.IsReadonly" />
		Boolean IsReadonly { get; set; }

		/// <summary>
		/// Controls whether the user may change the weights making up the load.
		/// </summary>
		Boolean IsWeightChangeAvailable { get; set; }

		Boolean UseCmv { get; }

		IChangeableString ToolTip { get; set; }

		/// <summary>
		/// The events argument decides which change notifications are raised while the value is
		/// set.
		/// </summary>
		void SetTestLoad(TestLoadDto value, ValueChangeEvents events);

		/// <summary>
		/// Replaces the translation sources used by the model.
		/// </summary>
		void SetTranslations(params Translation[] translations);

		/// <summary>
		/// Adds translation sources to the current ones instead of replacing them.
		/// </summary>
		void AddTranslations(params Translation[] translations);
	}
}
