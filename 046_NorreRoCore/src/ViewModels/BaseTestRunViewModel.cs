using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.ViewModels
{
	/// <summary>
	/// This is the view model for all test run windows. It contains all "parent level commands" (Previous, Next, Finish, Cancel) for
	///  all test windows to use. This code orchestrates the  state of the child test view models and delegates responsibility to the
	///  child window currently being displayed for state or command changes.
	/// </summary>
    public abstract  class BaseTestRunViewModel<TCertificate> : MiraCalBaseViewModel<TCertificate> where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
	{
		#region Delegates / Events
		/// <summary>
		/// Message sent when test window is (ready to be) changed.
		/// </summary>
		/// <remarks>
		/// Message is expected to be sent by a test <see cref="BaseTestViewModel{TCertificate}"/> to its parent, which is this <see cref="BaseTestRunViewModel{TCertificate}"/>.
		/// </remarks>
		/// <param name="oldTest">The test window set to be shown which hasn't yet been changed.</param>
		/// <param name="newTest">The test window set to be shown after the current test is changed.</param>
		public delegate void TestChangingEventHandler(BaseTestViewModel<TCertificate> oldTest, BaseTestViewModel<TCertificate> newTest);

		/// <summary>
		/// Message sent when test window is changed.
		/// </summary>
		/// <remarks>
		/// Message is expected to be sent by a test <see cref="BaseTestViewModel{TCertificate}"/> to its parent, which is this <see cref="BaseTestRunViewModel{TCertificate}"/>.
		/// </remarks>
		/// <param name="currentTest">The test window currently being displayed.</param>
		public delegate void TestChangedEventHandler(BaseTestViewModel<TCertificate> currentTest);

		/// <summary>
		/// Invokes the <see cref="TestChangingEventHandler"/>.
		/// </summary>
		public event TestChangingEventHandler OnCurrentTestChanging;

		/// <summary>
		/// Invokes the <see cref="TestChangedEventHandler"/>.
		/// </summary>
		public event TestChangedEventHandler OnCurrentTestChanged;
		#endregion

		#region Fields
		private BaseTestViewModel<TCertificate> _currentTest;

		private int _currentTestIndex;

		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="certificate">The certificate data associated with this test.</param>
		/// <param name="screenName">The name of the screen being displayed.</param>
		protected BaseTestRunViewModel(TCertificate certificate, string screenName) : base(certificate, screenName)
		{
			// Starting at index 0 makes the first added test position 1.
			CurrentTestIndex = 0;
			Tests = new List<BaseTestViewModel<TCertificate>>();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the current test being worked on.
		/// </summary>
		public BaseTestViewModel<TCertificate> CurrentTest
		{
			get
			{
				return _currentTest;
			}
			set
			{
				if (OnCurrentTestChanging != null)
				{
					// Changing handlers receive the outgoing test while _currentTest still holds
					// it.
					OnCurrentTestChanging(_currentTest, value);
				}

				_currentTest = value;
				if (OnCurrentTestChanged != null)
				{
					OnCurrentTestChanged(_currentTest);
				}
				RaisePropertyChanged(() => CurrentTest);
			}
		}

        /// <summary>
        /// Returns true is this test run is Valid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // Only the displayed test affects validity; other queued tests are not checked
                // here.
                return base.IsValid && (CurrentTest == null || CurrentTest.IsValid);
            }
        }

		/// <summary>
		/// The list of tests being managed by this test run.
		/// </summary>
		protected IList<BaseTestViewModel<TCertificate>> Tests { get; set; }

		/// <summary>
		/// Zero based index of the current test.
		/// </summary>
		protected int CurrentTestIndex
		{
			get
			{
				return _currentTestIndex;
			}
			set
			{
				_currentTestIndex = value;
				RaisePropertyChanged(() => CurrentTestIndex);
				// CurrentTestPosition is derived from the index, so it must be raised with it.
				RaisePropertyChanged(() => CurrentTestPosition);
			}
		}

		/// <summary>
		/// Whether this test run has multiple tests.
		/// </summary>
		public bool HasMultipleTests { get { return Tests.Count > 1; } }

		/// <summary>
		/// One based index of the current test.
		/// </summary>
		public int CurrentTestPosition { get { return CurrentTestIndex + 1; } }
		#endregion

		#region Public Methods
		/// <summary>
		/// Adds the specified test instance to the end of the test queue. Also sets the current test if the queue was originally empty.
		/// </summary>
		/// <param name="test">The test instance to add to the queue.</param>
		public void AddTest(BaseTestViewModel<TCertificate> test)
		{
			// The test is validated before it is queued so its validity is known when it becomes
			// current.
			test.Validate();
			Tests.Add(test);
			// Only the first added test becomes current automatically; later tests are just
			// appended.
			if (Tests.Count == 1)
			{
				CurrentTest = test;
			}
			RaisePropertyChanged(() => HasMultipleTests);

            //Listen for test level validation changes and update this base test view model
            test.AddIsValidListener(this);
		}

		/// <summary>
		/// Gets the collection of tests.
		/// </summary>
		/// <returns>The collection of test instances.</returns>
		/// <remarks>The order of the returned list cooresponds to the order the tests will be displayed in the Next/Previous commands.</remarks>
		public IList<BaseTestViewModel<TCertificate>> GetTests()
		{
			return Tests;
		}

		/// <summary>
		/// Clears the collection of tests.
		/// </summary>
		public void ClearTests()
		{
			// This also resets CurrentTest and CurrentTestIndex and raises HasMultipleTests.
			Tests.Clear();
			CurrentTestIndex = 0;
			CurrentTest = null;
			RaisePropertyChanged(() => HasMultipleTests);
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Returns whether or not the next command is valid. If more tests are queued, the CurrentTest property will be queried instead.
		/// </summary>
		/// <param name="obj">The command bound to the move next method.</param>
		/// <returns>Whether or not the current test, or this test run is valid.</returns>
		public override bool CanMoveNext(object obj)
		{
			var canMoveNext = CurrentTest == null || CurrentTest.CanMoveNext(obj);
			// On the last test, or with no tests (Count - 1 is -1), the screen-level check must
			// also allow moving on.
			if (CurrentTestIndex >= Tests.Count - 1)
			{
				canMoveNext &= base.CanMoveNext(obj);
			}
			return canMoveNext;
		}

		/// <summary>
		/// Returns whether or not the previous command is valid. If more tests are queued, the CurrentTest property will be queried instead.
		/// </summary>
		/// <param name="obj">The command bound tot eh move previous method.</param>
		/// <returns>Whether or not the current test, or this test run is valid.</returns>
		public override bool CanMovePrevious(object obj)
		{
			var canMovePrevious = CurrentTest == null || CurrentTest.CanMovePrevious(obj);
			if (CurrentTestIndex <= 0)
			{
				canMovePrevious &= base.CanMovePrevious(obj);
			}
			return canMovePrevious;
		}

		/// <summary>
		/// Moves to the next test or screen.
		/// </summary>
		/// <param name="obj">The command bound to the move next method.</param>
		public override void MoveNext(object obj)
		{
			if (CurrentTestIndex >= Tests.Count - 1)
			{
				base.MoveNext(obj);
			}
			else
			{
				// Stepping between tests asks for user acceptance. Leaving the last test goes to
				// the base navigation instead.
				if (GetUserAcceptance())
				{
					// The index is incremented before the lookup, so the position notification
					// fires before CurrentTest changes.
					CurrentTest = Tests[++CurrentTestIndex];
				}
			}
		}

		/// <summary>
		/// Moves to the previous test or screen.
		/// </summary>
		/// <param name="obj">The command bound to the move previous method.</param>
		public override void MovePrevious(object obj)
		{
			// On the first test, previous leaves the run through the base navigation; otherwise it
			// steps back without asking for acceptance.
			if (CurrentTestIndex <= 0)
			{
				base.MovePrevious(obj);
			}
			else
			{
				CurrentTest = Tests[--CurrentTestIndex];
			}
		}

		/// <summary>
		/// Forces <see cref="BaseTestViewModel{TCertificate}.Save"/> on all collected tests.
		/// </summary>
		protected override void Save()
		{
			foreach (var test in Tests)
			{
                // Each test receives the run's navigation direction before saving, so its Save can
                // depend on it.
                test.NavigationDirection = NavigationDirection;
				test.Save();
			}
		}

		/// <summary>
		/// Forces <see cref="BaseTestViewModel{TCertificate}.Restore"/> on all collected tests.
		/// </summary>
		/// <param name="option">Indicates if user selected a save or open option</param>
		public override void Restore(Options option)
		{
			// The base state is restored first, then each test, and then the last test is shown.
			base.Restore(option);
			foreach (var test in Tests)
			{
				test.Restore();
			}

			if (Tests.Count > 0)
			{
                CurrentTest = Tests.Last();
                // The index is set after CurrentTest, so OnCurrentTestChanged handlers still see
                // the old index.
                CurrentTestIndex = Tests.Count - 1;
			}
		}

		/// <summary>
		/// Method: Updates the error list for the test run view model.  Does not presently add tests.
		/// </summary>
		public override void UpdateParentErrors()
		{
		}

		/// <summary>
		/// Method: Updates the message list for the test run view model.  Does not presently add tests.
		/// </summary>
		public override void UpdateParentMessages()
		{
		}

		/// <summary>
		/// Gets the list of messages for only the currently displayed test 
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<Message> GetChildMessages()
		{
            // Only the displayed test's messages are returned.
            if (CurrentTest != null)
            {
                var messages = CurrentTest.Messages;
                return messages;
            }

            return Enumerable.Empty<Message>();
		}
		#endregion
	}
}
