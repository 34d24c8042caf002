using System.Linq;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.WPF.MVVM.Validators;
using Xunit;

namespace Mvvm.Tests
{
    public class ViewModelPropertyTests
    {
        [Fact]
        public void ReadOnlyProperty_FollowsItsSourceOnlyWhileRegistered()
        {
            // A header title follows the changeable string it was given, as the header models use it.
            var source = new ViewModelProperty<string>("first");
            var title = new ReadOnlyViewModelProperty<string>(() => source.Value);

            title.RemoveRefreshAfterChangeOf((IChangeable)null);
            title.RefreshAfterChangeOf(source);
            source.Value = "second";
            Assert.Equal("second", title.Value);

            title.RemoveRefreshAfterChangeOf(source);
            source.Value = "third";
            Assert.Equal("second", title.Value);
        }

        [Theory]
        [InlineData(OnErrorBehavior.StopValidation, 1)]
        [InlineData(OnErrorBehavior.ContinueValidation, 2)]
        public void FailingValidator_StopsOrContinuesTheChain(OnErrorBehavior behavior, int expectedErrors)
        {
            var property = new ViewModelProperty<int>(5);
            property.AddValidator(new PredicateValidator<int>(v => v > 10, ChangeableString.Create("too small"), behavior));
            property.AddValidator(new PredicateValidator<int>(v => v % 2 == 0, ChangeableString.Create("odd"), behavior));

            Assert.False(property.Validate());
            Assert.Equal(expectedErrors, property.Errors.Count());
        }

        [Fact]
        public void StoredValueLoadedOrReverted_IsNeverVetoedByBeforeChangeHandlers()
        {
            // A conditions panel loads its stored values (Load), and after a save puts them back from
            // inside its own before-change handler (Revert): neither may ask that handler again.
            var property = new ViewModelProperty<bool>(false);
            int before = 0, after = 0;
            property.BeforeChange += (s, e) => before++;
            property.AfterChange += (s, e) => after++;

            property.SetValue(true, ValueChangeEvents.Load);
            Assert.Equal((0, 1), (before, after));

            property.SetValue(false, ValueChangeEvents.Revert);
            Assert.Equal((0, 1), (before, after));
            Assert.False(property.Value);
        }

        private class Plain { }

        [Fact]
        public void ChangedValueOfAPlainClass_IsDirty()
        {
            var property = new ViewModelProperty<Plain>(new Plain(), ViewModelPropertyOptions.TrackChanges);
            property.Value = new Plain();

            Assert.True(property.IsDirty);
        }

        [Fact]
        public void RemoveAt_RemovesTheItemAtThatIndex()
        {
            var first = ChangeableString.Create("kg");
            var second = ChangeableString.Create("g");
            var collection = new ChangeableCollection<IChangeableString> { first, second, ChangeableString.Create("kg") };

            collection.RemoveAt(2);

            Assert.Same(first, collection[0]);
            Assert.Same(second, collection[1]);
        }
    }
}
