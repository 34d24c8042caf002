/*
 * Holds the serial number, manufacturer, model and approval number shared by system components,
 * and raises property-change notifications when any of them is set. It exposes
 * DeviceDetailsFieldsRequired, which validators read to decide whether the three identity fields
 * must be filled. Subclasses decide which fields are editable and how to clone. Error and message
 * updates are passed to the parent through stored delegates, and a component reports no child
 * messages of its own.
 */
using NorreRo.Core.Models;
using NorreRo.Core.Utils;
using NorreRo.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;


namespace NorreRo.Dimensioning.ViewModel.SystemDetails
{
    public abstract partial class SystemComponentBaseViewModel : BaseValidatingViewModel, ICloneable
    {
        /// <summary>
        /// These delegates are invoked directly by UpdateParentErrors and UpdateParentMessages.
        /// </summary>
        private readonly Action updateParentErrors;
        private readonly Action updateParentMessages;
        private string approvalNumber;
        private string manufacturer;
        private string model;
        private string serialNumber;

        /// <summary>
        /// The copy constructor takes the four field values from the other instance but passes a
        /// null parent.
        /// </summary>
        protected SystemComponentBaseViewModel(SystemComponentBaseViewModel other) : this(null, other.SerialNumber, other.Manufacturer, other.Model, other.ApprovalNumber)
        { }

        public string ApprovalNumber
        {
            get { return approvalNumber; }
            set
            {
                approvalNumber = value;
                RaisePropertyChanged(nameof(ApprovalNumber));
            }
        }

        /// <summary>
        /// The flag is true when a serial number is given, or when the manufacturer or the model is
        /// blank. For example, serial "", manufacturer "M", model "X" gives false, while serial "",
        /// manufacturer "" gives true.
        /// </summary>
        public bool DeviceDetailsFieldsRequired
        {
            get
            {
                return !String.IsNullOrWhiteSpace(SerialNumber) || String.IsNullOrWhiteSpace(Manufacturer) || String.IsNullOrWhiteSpace(Model);
            }
        }

        public abstract bool IsManufacturerEditable { get; }

        public abstract bool IsModelEditable { get; }

        public abstract bool IsSerialNumberEditable { get; }

        public string Manufacturer
        {
            get { return manufacturer; }
            set
            {
                manufacturer = value;
                RaisePropertyChanged(nameof(Manufacturer));
                RaiseRequired();
            }
        }

        public string Model
        {
            get { return model; }
            set
            {
                model = value;
                RaisePropertyChanged(nameof(Model));
                RaiseRequired();
            }
        }

        /// <summary>
        /// The setter is virtual so that a subclass can raise extra notifications; the dimensioning
        /// head uses this to refresh IsDuplicated.
        /// </summary>
        public virtual string SerialNumber
        {
            get { return serialNumber; }
            set
            {
                serialNumber = value;
                RaisePropertyChanged(nameof(SerialNumber));
                RaiseRequired();
            }
        }

        /// <summary>
        /// A component has no nested view models, so there are no child messages to collect.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        public abstract object Clone();

        public override void UpdateParentErrors()
        {
            // A copy has no parent, so its actions report to nobody.
            updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            updateParentMessages();
        }

        /// <summary>
        /// Each of the three fields' rules depends on all three values through
        /// DeviceDetailsFieldsRequired. A change to any one of them therefore re-notifies all three
        /// fields and the flag, so that stale validation results are re-read.
        /// </summary>
        private void RaiseRequired()
        {
            RaisePropertyChanged(nameof(SerialNumber));
            RaisePropertyChanged(nameof(Manufacturer));
            RaisePropertyChanged(nameof(Model));

            RaisePropertyChanged(nameof(DeviceDetailsFieldsRequired));
        }
    }
}
