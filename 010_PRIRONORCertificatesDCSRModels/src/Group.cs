/*
 * A named set of questions that counts those answered with a Bad or Warning meaning. It watches
 * its Questions collection, hooks each added question's PropertyChanged, and recounts whenever a
 * question's SelectedAnswer changes, exposing the count through ItemsChanged with change
 * notification.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace PRIRONOR.Certificates.DCSR.Models
{
    public class Group : NotifyPropertyBase
    {
        public Group()
        {
            // Property initializers run before the constructor body, so Questions already exists
            // here; only this first collection instance is watched.
            Questions.CollectionChanged += _questions_CollectionChanged;
        }

        /// <summary>
        /// Add hooks new questions, Remove unhooks old ones and Replace does both; other actions
        /// such as Move or Reset change no subscriptions.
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
                UnRegisterPropertyChanged(e.OldItems);
                RegisterPropertyChanged(e.NewItems);
            }
        }

        private void RegisterPropertyChanged(IList items)
        {
            // Each item is cast to INotifyPropertyChanged; null entries are skipped.
            foreach (INotifyPropertyChanged item in items)
            {
                if (item != null)
                {
                    item.PropertyChanged += item_PropertyChanged;
                }
            }
        }

        private void UnRegisterPropertyChanged(IList items)
        {
            foreach (INotifyPropertyChanged item in items)
            {
                if (item != null)
                {
                    item.PropertyChanged -= item_PropertyChanged;
                }
            }
        }

        void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of selected answer can change the count, so other property names are
            // ignored.
            if (e.PropertyName == "SelectedAnswer")
            {
                ItemsChanged = GroupItemsChanged();
            }
        }

        public string Name { get; set; }
        public string QuestionSetId { get; set; }
        public ObservableCollection<Question> Questions { get; set; } = new ObservableCollection<Question> ();
        public bool ShowBubbleAlert { get; set; }
        public bool IsDefault { get; set; } = true;


        #region Properties

        private int _itemsChanged = 0;

        public int ItemsChanged
        {
            get => _itemsChanged;
            set
            {
                if (_itemsChanged != value)
                {
                    _itemsChanged = value;
                    OnPropertyChanged(nameof(ItemsChanged));
                }
            }
        }

        #endregion

        /// <summary>
        /// Skips questions with no selection. Example: answers meaning Good, Bad and Warning plus
        /// one unanswered question give 2.
        /// </summary>
        public int GroupItemsChanged()
        {
            int qGood = 0;
            foreach (var question in Questions)
            {
                if (question.SelectedAnswer != null)
                {
                    if (AnswerMeaning.Bad == question.SelectedAnswer.AnswerMeaning ||
                        AnswerMeaning.Warning == question.SelectedAnswer.AnswerMeaning)
                    {
                        qGood++;
                    }
                }
            }
            return qGood;
        }
    }
}
