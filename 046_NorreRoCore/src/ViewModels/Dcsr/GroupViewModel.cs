/*
 * Edits one question group. It mirrors a Group model into QuestionViewModel children and keeps a
 * count of answers whose meaning is repair or replace, then converts back to a Group for storage.
 * The Questions collection is watched, and each question that is added, removed or replaced has
 * its PropertyChanged hooked or unhooked, so that a change to any SelectedAnswer recomputes
 * ItemsChanged. FromModel appends questions and then overwrites ItemsChanged with the stored
 * value. Validity and messages are gathered from the child questions.
 */
using NorreRo.Core.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.Certificates.DCSR.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels.Dcsr
{
    [Serializable]
    public class GroupViewModel : DcsrElementBaseViewModel
    {
        /// <summary>
        /// Passed to every QuestionViewModel that FromModel creates, so the questions report to the
        /// same parent as the group.
        /// </summary>
        private BaseValidatingViewModel _parentVM;

        public GroupViewModel(BaseValidatingViewModel parentListener)
        {
            // Subscribing here, before FromModel runs, means every question that FromModel adds
            // gets its PropertyChanged hooked through the Add branch.
            Questions.CollectionChanged += _questions_CollectionChanged;

            _parentVM = parentListener;
        }
        /// <summary>
        /// Only Add, Remove and Replace change subscriptions. Reset and Move fall through and
        /// change nothing.
        /// </summary>
        private void _questions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                RegisterPropertyChanged(e.NewItems);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                UnRegisterPropertyChanged(e.OldItems);
            }
            else if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                // The old items are unhooked before the new ones are hooked, so a replaced
                // question stops triggering recounts.
                UnRegisterPropertyChanged(e.OldItems);
                RegisterPropertyChanged(e.NewItems);
            }
        }
        private void RegisterPropertyChanged(IList items)
        {
            // Each entry is cast to INotifyPropertyChanged by the foreach, and null entries are
            // skipped.
            foreach (INotifyPropertyChanged item in items)
            {
                if (item != null)
                    item.PropertyChanged += item_PropertyChanged;
            }
        }
        private void UnRegisterPropertyChanged(IList items)
        {
            foreach (INotifyPropertyChanged item in items)
            {
                if (item != null)
                    item.PropertyChanged -= item_PropertyChanged;
            }
        }
        /// <summary>
        /// Any question's SelectedAnswer change triggers a full rescan of all questions, not only
        /// of the sender. Other property names are ignored.
        /// </summary>
        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedAnswer")
            {
                ItemsChanged = GroupItemsChanged();
            }
        }

        public bool IsDefault { get; set; }
        public string Name { get; set; }
        public string QuestionSetId { get; set; }
        private ObservableCollection<QuestionViewModel> _questions = new ObservableCollection<QuestionViewModel>();
        public ObservableCollection<QuestionViewModel> Questions
        {
            get { return _questions; }
            // Swapping the collection moves only the CollectionChanged subscription. Items already
            // in the new collection get no PropertyChanged hook here, only through later
            // collection events.
            set {
                if (_questions != value)
                {
                    if (_questions != null)
                    {
                        _questions.CollectionChanged -= _questions_CollectionChanged;                        
                    }

                    _questions = value;
                    _questions.CollectionChanged += _questions_CollectionChanged;

                    RaisePropertyChanged("Questions");
                }
            }
        }
        public bool ShowBubbleAlert { get; set; }
        private int _itemsChanged;
        public int ItemsChanged
        {
            get { return _itemsChanged; }
            set
            { 
                // The change is raised only when the count actually differs, so a recount that
                // gives the same number stays silent.
                if(_itemsChanged != value)
                {
                    _itemsChanged = value; 

                    RaisePropertyChanged("ItemsChanged");
                }
            }
        }

        /// <summary>
        /// Counts questions whose selected answer means Repair or Replace, and skips unanswered
        /// ones. For example, three questions answered Repair, Replace and some other meaning, plus
        /// one unanswered, give 2.
        /// </summary>
        public int GroupItemsChanged()
        {
            int count = 0;
            foreach (var question in Questions)
            {
                if (question.SelectedAnswer != null)
                {
                    if (AnswerMeaning.Repair == question.SelectedAnswer.AnswerMeaning ||
                        AnswerMeaning.Replace == question.SelectedAnswer.AnswerMeaning)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Translations are set first because each new QuestionViewModel receives them. Questions
        /// are appended without clearing, so a second call duplicates them.
        /// </summary>
        public void FromModel(Group model, TranslationDictionary translations)
        {
            Translations = translations;

            IsDefault = model.IsDefault;
            Name = model.Name;
            QuestionSetId = model.QuestionSetId;
            if(model.Questions != null)
            {                
                // The list is built in full before any add. Each Add then fires CollectionChanged,
                // which hooks that question.
                var questions = model.Questions.Select((question) =>
                {
                    var returnValue = new QuestionViewModel(_parentVM);
                    returnValue.FromModel(question, Translations);

                    return returnValue;
                }).ToList();
                foreach(var question in questions)
                {
                   Questions.Add(question);
                }
            }
            
            ShowBubbleAlert = model.ShowBubbleAlert;
            // The stored count is restored as-is rather than recomputed from the loaded answers.
            ItemsChanged = model.ItemsChanged;
        }

        /// <summary>
        /// Questions are converted through QuestionViewModel.ToModel in collection order.
        /// </summary>
        public static Group ToModel(GroupViewModel vm)
        {
            var model =  new Group
            {
                IsDefault = vm.IsDefault,
                Name = vm.Name,
                QuestionSetId = vm.QuestionSetId,
                Questions = new ObservableCollection<Question>(vm.Questions?.Select((question) =>
                {
                    return QuestionViewModel.ToModel(question);
                }).ToList()),
                ShowBubbleAlert = vm.ShowBubbleAlert,
                ItemsChanged = vm.ItemsChanged
            };

            return model;
        }


        public override bool IsValid
        {
            // With no questions, All is true, so only the base result decides.
            get { return base.IsValid && Questions.All(x => x.IsValid); }
        }
        public override IEnumerable<Message> GetChildMessages()
        {
            return Questions.SelectMany(x => x.Messages);
        }

        public override void UpdateParentErrors()
        {
            RefreshMessages();
        }
        public override void UpdateParentMessages()
        {
            RefreshMessages();
        }
    }
}
