using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
	/// <summary>
	/// The base view model that should be extended by specialized view models.
	/// </summary>
	/// <typeparam name="TCertificate">The type of certificate that this view concerns itself with.</typeparam>
    public abstract class BaseTestViewModel<TCertificate> : BaseValidatingViewModel
        where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
	{
		private readonly BaseTestRunViewModel<TCertificate> _baseViewModel;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="baseViewModel">Corresponding <see cref="BaseTestRunViewModel{TCertificate}"/> view model.</param>
		/// <param name="position">The zero based position/order of this instance in a series of tests.</param>
		protected BaseTestViewModel(BaseTestRunViewModel<TCertificate> baseViewModel, int position)
		{
			// Position is zero-based and is not tied to the run's CurrentTestIndex.
			Position = position;
			_baseViewModel = baseViewModel;
		}

		/// <summary>
		/// Position/order of the current test in a series of tests.
		/// </summary>
		public int Position { get; set; }

		public BaseTestRunViewModel<TCertificate> BaseViewModel
		{
			get { return _baseViewModel; }
		}

		public TCertificate CurrentCertificate
		{
			get { return BaseViewModel.CurrentCertificate; }
		}

		public virtual TranslationDictionary Translations
		{
			get { return BaseViewModel.Translations; }
			set { BaseViewModel.Translations = value; }
		}

		public virtual bool IsEditingEnabled
		{
			get { return BaseViewModel.IsEditingEnabled; }
		}

		/// <summary>
		/// The child validating view models of this test.
		/// </summary>
		public abstract List<BaseValidatingViewModel> Children { get; }

		#region Methods

		/// <summary>
		/// Determines whether or not this navigation command is valid.
		/// </summary>
		/// <param name="obj">The navigation command to check validity for.</param>
		/// <returns>Whether that navigation command is valid.</returns>
		public virtual bool CanMovePrevious(object obj)
		{
			return true;
		}

		/// <summary>
		/// Determines whether or not this navigation command is valid.
		/// </summary>
		/// <param name="obj">The navigation command to check validity for.</param>
		/// <returns>Whether that navigation command is valid.</returns>
		public virtual bool CanMoveNext(object obj)
		{
			// By default, moving forward requires a valid test, while moving back is always
			// allowed.
			return IsValid;
		}

		/// <summary>
		/// Restores the view model based on the serialized certificate.
		/// </summary>
		public virtual void Restore()
		{
		}

		/// <summary>
		/// Forces the test/certificate to save the current view model state.
		/// </summary>
		public abstract void Save();

		/// <summary>
		/// Updates the error list for the parent view model.
		/// </summary>
		public override void UpdateParentErrors()
		{
			// The test is listed before its children. Children is read on each call, so later
			// changes to it are picked up.
			var validatingViewModels = new List<BaseValidatingViewModel> {this};
			validatingViewModels.AddRange(Children);
			BaseViewModel.UpdateErrors(validatingViewModels);
		}

		/// <summary>
		/// Update the message list for the parent view model.
		/// </summary>
		public override void UpdateParentMessages()
		{
			var validatingViewModels = new List<BaseValidatingViewModel> { this };
			validatingViewModels.AddRange(Children);
            BaseViewModel.UpdateMessages(validatingViewModels);
		}

		/// <summary>
		/// Gets the list of messages for the current tests child view models
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<Message> GetChildMessages()
		{
			// Only the children's messages are returned; the test's own messages are excluded.
			return Children.SelectMany(x => x.Messages);
		}

		#endregion
	}
}
