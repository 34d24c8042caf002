/*
 * Combines a set of child trackables into one dirty flag, which is true while any child is dirty.
 * The hub subscribes to each child's DirtyStatusChanged. Each child report, and each add,
 * successful remove, Accept or Rollback, runs one check that recomputes the flag and raises both
 * events only when the flag flips. Subscribers to both events are kept in two event-source fields
 * rather than in plain delegate fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{
    public class TrackableHub : ITrackable, INotifyPropertyChanged
    {
        /// <summary>
        /// Passing null gives an empty hub, which starts clean because Any over no children is
        /// false.
        /// </summary>
        public TrackableHub() : this(null)
        {
        }
        private readonly WeakEventSource<EventArgs> _dirtStatusChangedWeakEventSource =
            new WeakEventSource<EventArgs>();

        private readonly PropertyChangedWeakEventSource _propertyChangedWeakEventSource =
            new PropertyChangedWeakEventSource();

        private readonly List<ITrackable> _trackables;

        public TrackableHub(params ITrackable[] trackables)
        {
            // The array is copied into a new list, so later edits to the caller's array do not
            // reach the hub.
            _trackables = trackables == null ? new List<ITrackable>() : new List<ITrackable>(trackables);

            foreach (var t in _trackables)
            {
                if (t == null)
                    throw new ArgumentNullException(nameof(trackables), "trackables may not contain null objects");
                t.DirtyStatusChanged += OnTrackableValueChanged;
            }

            // IsDirty starts false, so if a child is already dirty here the flag flips to true at
            // once.
            CheckDirtyStatus();
        }

        private void OnTrackableValueChanged(object sender, EventArgs args)
        {
            CheckDirtyStatus();
        }


        public bool IsDirty { get; private set; }

        /// <summary>
        ///     Is called every time the dirty state changes.
        /// </summary>
        public event EventHandler<EventArgs> DirtyStatusChanged
        {
            add => _dirtStatusChangedWeakEventSource.Subscribe(value);
            remove => _dirtStatusChangedWeakEventSource.Unsubscribe(value);
        }

        public void Accept()
        {
            foreach (var trackable in _trackables)
                trackable.Accept();

            // The hub rechecks once after all children are done. If children also report changes
            // while this runs, the equality guard stops the events from firing twice.
            CheckDirtyStatus();
        }

        public void Rollback()
        {
            foreach (var trackable in _trackables)
                trackable.Rollback();

            CheckDirtyStatus();
        }


        public void AddTrackable(ITrackable trackable)
        {
            if (trackable == null) throw new ArgumentNullException(nameof(trackable));

            _trackables.Add(trackable);
            trackable.DirtyStatusChanged += OnTrackableValueChanged;

            CheckDirtyStatus();
        }

        public bool RemoveTrackable(ITrackable trackable)
        {
            if (trackable == null) throw new ArgumentNullException(nameof(trackable));

            var removed = _trackables.Remove(trackable);
            if (removed)
            {
                // The handler is detached only for a child that was actually in the list.
                trackable.DirtyStatusChanged -= OnTrackableValueChanged;

                CheckDirtyStatus();
            }

            return removed;
        }


        private void CheckDirtyStatus()
        {
            var isDirty = _trackables.Any(x => x.IsDirty);
            // Events fire only on a transition. For example, with two dirty children, accepting
            // one leaves Any true, so nothing is raised.
            if (IsDirty == isDirty)
                return;

            IsDirty = isDirty;

            // IsDirty is set before either event is raised, so handlers read the new value.
            _dirtStatusChangedWeakEventSource.Raise(this, EventArgs.Empty);
            _propertyChangedWeakEventSource.Raise(this, new PropertyChangedEventArgs(nameof(IsDirty)));
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => _propertyChangedWeakEventSource.Subscribe(value);
            remove => _propertyChangedWeakEventSource.Unsubscribe(value);
        }
    }
}
