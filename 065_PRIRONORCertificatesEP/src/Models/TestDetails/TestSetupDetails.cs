/*
 * Keeps a current test and a selection collection in step for one DTO type, next to the lockable
 * lists of available tests and the execute flag. Choosing a test outside the selection replaces
 * the selection with just that test. Assigning a new selection moves the current test to its first
 * item when the old current test is not in it. A null on either side clears both.
 */
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.EP.Models.TestDetails
{
    public class TestSetupDetails<T> where T : ITestSetupDto, new()
    {
        private ICollection<T> _selectedTests = new List<T>();
        private T _selectedTest;

        public IList<Lockable<T>> AvailableTests { get; internal set; } = new List<Lockable<T>>();

        public T SelectedTest
        {
            get => _selectedTest;
            internal set
            {
                if (_selectedTest == null && value == null || Equals(_selectedTest, value))
                {
                    return;
                }

                _selectedTest = value;

                if (_selectedTest == null)
                {
                    _selectedTests.Clear();
                    return;
                }

                if (!_selectedTests.Contains(_selectedTest))
                {
                    _selectedTests = new List<T> { _selectedTest };
                }
            }
        }

        public ICollection<T> SelectedTests
        {
            get => _selectedTests;
            internal set
            {
                if (_selectedTests == value)
                {
                    return;
                }

                if (value == null)
                {
                    // The existing collection is cleared in place rather than replaced by null, so
                    // the getter keeps returning a collection.
                    _selectedTests.Clear();
                    _selectedTest = default;
                    return;
                }

                _selectedTests = value;

                // For example, if the current test is A and the new selection is [B, C], the
                // current test becomes B; an empty selection makes it default.
                if (!_selectedTests.Contains(_selectedTest))
                {
                    _selectedTest = _selectedTests.FirstOrDefault();
                }
            }
        }

        public Lockable<bool> ExecuteTest { get; init; }
    }
}
