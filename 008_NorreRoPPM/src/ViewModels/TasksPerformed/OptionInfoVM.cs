using System;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;

namespace NorreRo.PPM.ViewModels.TasksPerformed
{
	/// <summary>
	/// The view model to handle NonCriticalMaintenancePerformedTasks.
	/// </summary>
	public class OptionInfoVM : BaseChildVM<IPPMCertificate, BaseVM<IPPMCertificate>>
	{
		/// <summary>
		/// AutoMapper type mapper instance.
		/// </summary>
		private readonly ITypeMapper _mapper;

		/// <summary>
		/// Certificate Processor.
		/// </summary>
		private readonly ICertificateDataFactory _certificateDataFactory;

		/// <summary>
		/// Gets or sets Option Title.
		/// </summary>
		public string OptionType { get; set; }

		/// <summary>
		/// Gets the translated Name Description.
		/// </summary>
		public string NameDescription => this.Translations.ContainsKey("Label_" + this.Name) ? this.Translations["Label_" + this.Name] : string.Empty;

		/// <summary>
		/// Name field backer.
		/// </summary>
		private string _name;

		/// <summary>
		/// Gets or sets Name.
		/// </summary>
		public string Name
		{
			get => this._name;
			set
			{
				// Equal values return early so no change notification is raised for a no-op
				// assignment.
				if (this._name == value)
				{
					return;
				}

				this._name = value;
				this.RaisePropertyChanged();
				// NameDescription is looked up from "Label_" plus Name, so it must be re-raised
				// whenever Name changes or the bound label keeps the old text.
				this.RaisePropertyChanged(() => this.NameDescription);
			}
		}

		/// <summary>
		/// IsActionPerformed field backer.
		/// </summary>
		private YesNoOption? _isActionDone;

		/// <summary>
		/// Gets or sets whether the Action has been Performed.
		/// </summary>
		public YesNoOption? IsActionDone
		{
			get => this._isActionDone;
			set
			{
				if (this._isActionDone == value)
				{
					return;
				}

				this._isActionDone = value;
				this.RaisePropertyChanged();
				// Comments is re-raised with the answer so bindings and validation that depend on
				// the yes/no choice refresh together.
				this.RaisePropertyChanged(() => this.Comments);
			}
		}

		/// <summary>
		/// Comments field backer.
		/// </summary>
		private string _comments;

		/// <summary>
		/// Gets or sets Comments.
		/// </summary>
		public string Comments
		{
			get => this._comments;
			set
			{
				if (this._comments == value)
				{
					return;
				}

				this._comments = value;
				// CommentsLength is not re-raised here, so a binding to it does not refresh on its
				// own when the text changes.
				this.RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Field backer.
		/// </summary>
		private bool _isMandatory;

		/// <summary>
		/// Gets or sets IsMandatory.
		/// </summary>
		public bool IsMandatory
		{
			get => this._isMandatory;
			set
			{
				if (this._isMandatory == value)
				{
					return;
				}

				this._isMandatory = value;
				this.RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Field backer.
		/// </summary>
		private bool _isCommentsVisible;

		/// <summary>
		/// Gets or sets IsCommmentsVisible.
		/// </summary>
		public bool IsCommentsVisible
		{
			get => this._isCommentsVisible;
			set
			{
				if (this._isCommentsVisible == value)
				{
					return;
				}

				this._isCommentsVisible = value;
				this.RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets the comments length string.
		/// </summary>
		public string CommentsLength => $"{(!string.IsNullOrEmpty(this.Comments) ? this.Comments.Length : 0)}/100";

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="certificate">The certificate.</param>
		/// <param name="proxy">The ServiceProcessorProxy to make service calls etc.</param>
		/// <param name="navigation">The CertificateNavigationService.</param>
		/// <param name="language">The language instance used by the viewmodel.</param>
		/// <param name="screenName">The screen name.</param>
		/// <param name="dateTimeFormatProvider">The DateTimeFormatProvider.</param>
		/// <param name="mapper">The AutoMapper type mapper instance.</param>
		/// <param name="certificateDataFactory">The CertificateProcessorFactory.</param>
		/// <param name="parentVm">Parent View Model to listen to.</param>
		public OptionInfoVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
		{
			this._mapper = mapper;
			// Both dependencies are stored without null checks.
			this._certificateDataFactory = certificateDataFactory;
		}

		/// <summary>
		/// This method is called when the translations were updated.
		/// </summary>
		protected override void TranslationsUpdated()
		{
			base.TranslationsUpdated();
			// The translation table changed, so the derived description must be re-read even
			// though Name is unchanged.
			this.RaisePropertyChanged(nameof(this.NameDescription));
		}

		/// <summary>
		/// Method called when the view model is loaded.
		/// </summary>
		public override void InitializeViewModel()
		{
			/*- Don't need any initialization. All the information has been filled in when the option was created.*/
		}

		/// <summary>
		/// This is called when the parent view model has saved its state.
		/// </summary>
		/// <param name="sender">The Sender.</param>
		/// <param name="args">Saved Event Args.</param>
		protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
		{
			/*- No need to listen to parent save.*/
		}
	}
}
