/*
 * Final step of a report, where customer contact details and positions are collected before
 * saving. The constructor builds one selectable option per `PositionCode`, and
 * `InitializeViewModel` lets subclasses fill the contact fields. Both closing commands remove
 * blank answers and copy the contact data and selected positions into `DcsrReport`. They then
 * record whether the printout is displayed and call `SaveAndClose`. `Save` additionally sets the
 * stored option to `Never` and records the current screen with navigation.
 */
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using ISFS.WPF.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.DCSR.Models;

namespace NorreRo.Core.ViewModels.Dcsr
{
    public abstract class DcsrFinalViewModel<TCertificate> : MiraCalDcsrBaseViewModel<TCertificate>
        where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
    {
        /// <summary>
        /// Starts as an empty collection and is replaced in the constructor through the `Positions`
        /// setter, which hooks the change handlers.
        /// </summary>
        private ObservableCollection<OptionItem<Position>> _positions = new ObservableCollection<OptionItem<Position>>();
        /// <summary>
        /// Backing field for `ContactName`.
        /// </summary>
        private string _contactContact;
        private string _contactEmail;
        private string _contactPhone;

        public DcsrFinalViewModel(TCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Init();
        }
        private void Init()
        {
            Positions = GetPositions();
            ShowMessageManagementPanel = true;
        }

        public override void InitializeViewModel()
        {
            InitializeContactData();
        }
        /// <summary>
        /// Subclasses fill `ContactName`, `ContactEmail` and `ContactPhone` here.
        /// </summary>
        protected abstract void InitializeContactData();
        /// <summary>
        /// Creates one unselected option per enum value, with translation key `Position_` plus the
        /// value's name.
        /// </summary>
        protected virtual ObservableCollection<OptionItem<Position>> GetPositions()
        {
            var positions = new List<OptionItem<Position>>();
            Enum.GetValues(typeof(PositionCode))
                .Cast<PositionCode>()
                .ToList().ForEach(e =>
                    positions.Add(new OptionItem<Position>(new Position { Code = e }, this, $"Position_{e.ToString()}")));

            return new ObservableCollection<OptionItem<Position>>(positions);
        }

        /// <summary>
        /// Each read creates a new command. It can run only while `IsValid` is true, so the
        /// validator's contact rules block saving.
        /// </summary>
        public ICommand IncludeReportCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Blank answers are cleared before saving so the stored report keeps null
                    // rather than an empty answer.
                    RemoveEmptyAnswers();
                    SaveContactInfo(obj, true);
                }, obj => CanCloseReport());
            }
        }

        private bool CanCloseReport()
        {
            return IsValid;
        }

        /// <summary>
        /// Same as `IncludeReportCommand`, except that it saves with the printout turned off.
        /// </summary>
        public ICommand DoNotIncludeReportCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    RemoveEmptyAnswers();
                    SaveContactInfo(obj, false);
                },obj => CanCloseReport());
            }
        }

        public ObservableCollection<OptionItem<Position>> Positions
        {
            get { return _positions; }

            set
            {
                // Assigning the same instance again is ignored, which avoids hooking the handlers
                // twice.
                if (_positions == value) return;
                // Handlers are removed from the old collection and its items so that they stop
                // raising change notifications for `Positions`.
                if (_positions != null)
                {
                    _positions.CollectionChanged -= _positions_CollectionChanged;
                    foreach (var item in _positions)
                    {
                        item.Value.PropertyChanged -= Position_PropertyChanged;
                    }
                }

                _positions = value;
                if (value == null) return;
                _positions.CollectionChanged += _positions_CollectionChanged;
                foreach (var item in value)
                {
                    item.Value.PropertyChanged += Position_PropertyChanged;
                }
            }
        }

        private void _positions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(Positions));
        }

        /// <summary>
        /// Only selection changes are forwarded, as a change of `Positions` itself.
        /// </summary>
        private void Position_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                RaisePropertyChanged("Positions");
            }
        }
        public string ContactName
        {
            get { return _contactContact; } set { _contactContact = value; RaisePropertyChanged("ContactName"); }
        }

        public string ContactEmail
        {
            get { return _contactEmail; } set { _contactEmail = value; RaisePropertyChanged("ContactEmail"); }
        }

        public string ContactPhone
        {
            get { return _contactPhone; } set { _contactPhone = value; RaisePropertyChanged("ContactPhone"); }
        }

        /// <summary>
        /// Replaces any earlier contact info on the report as a whole, then saves and closes with
        /// the command parameter.
        /// </summary>
        private void SaveContactInfo(object obj, bool includeReport)
        {
            DcsrReport.DisplayPrintout = includeReport;
            var contactInfo = new CustomerContactInfo
            {
                Positions = GetSelectedPositions(),
                CustomerContact = ContactName,
                Email = ContactEmail,
                Phone = ContactPhone
            };
            DcsrReport.CustomerContactInfo = contactInfo;
            SaveAndClose(obj);
        }

        private void RemoveEmptyAnswers()
        {
            // `ToList` takes a snapshot of all questions across the result sets before any answers
            // are changed.
            foreach (var question in DcsrReport.ResultSets.SelectMany(rs => rs.Questions).ToList())
            {
                // An answer is cleared only when both its id and text are null or whitespace. An
                // answer that has text but no id is kept.
                if (question.SelectedAnswer != null &&
                    string.IsNullOrWhiteSpace(question.SelectedAnswer.AnswerId) &&
                    string.IsNullOrWhiteSpace(question.SelectedAnswer.AnswerText))
                {
                    question.SelectedAnswer = null;
                }
            }
        }

        private List<Position> GetSelectedPositions()
        {
            var result = new List<Position>();
            Positions.ToList().ForEach(p =>
            {
                if (p.Value.IsSelected)
                {
                    // Copies the option's display name onto the shared `Position` object, so the
                    // saved position carries that label.
                    p.Value.Name = p.Name;
                    result.Add(p.Value);
                }
            });
            return result;
        }

        /// <summary>
        /// The base save runs first; the stored option and the navigation screen are set only
        /// afterwards.
        /// </summary>
        protected override void Save()
        {
            base.Save();
            StoredOption = Options.Never;
            Navigation.SaveCurrentScreen(ScreenValue);
        }
        public override bool GetUserAcceptance()
        {
            return true;
        }
        public override void UpdateParentErrors()
        {

        }

        public override void UpdateParentMessages()
        {

        }

        /// <summary>
        /// No child view models add messages on this screen.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }
    }
}
