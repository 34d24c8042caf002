using NorreRo.Core.Models;
using System.Collections.Generic;
using System.Linq;
using ISFS.WPF.Core.ViewModels;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// Base for all detail view models.
    /// </summary>
    public abstract class BaseDetailViewModel : BaseValidatingViewModel
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="viewModel"></param>
        protected BaseDetailViewModel(BaseEquipmentViewModel viewModel)
        {
            // ParentViewModel is assigned before the listener is added so the forwarding overrides
            // below already have a target.
            ParentViewModel = viewModel;
            AddIsValidListener(viewModel);
        }

        /// <summary>
        /// The parent view model for this detail view model.
        /// </summary>
        public BaseEquipmentViewModel ParentViewModel { get; private set; }

        /// <summary>
        /// Updates the error list for the parent view model.
        /// </summary>
        public override void UpdateParentErrors()
        {
            // Errors are collected by the owning equipment view model; a detail view model keeps
            // no error list of its own.
            ParentViewModel.UpdateParentErrors();
        }

        /// <summary>
        /// Update the message list for the parent view model.
        /// </summary>
        public override void UpdateParentMessages()
        {
            ParentViewModel.UpdateParentMessages();
        }

        /// <summary>
        /// Gets the list of messages for this detail view model
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<Message> GetChildMessages()
        {
            // Detail view models add no child messages; their messages reach the parent only
            // through UpdateParentMessages.
            return Enumerable.Empty<Message>();
        }
    }
}
