/*
 * An ObservableCollection of Item with nothing added, giving that element type a named,
 * parameterless collection class.
 */
namespace Expression.Blend.SampleData.AllWeightSetSampleDataSource
{
	using NorreRo.Common.Application;

    public class ItemCollection : System.Collections.ObjectModel.ObservableCollection<Item>
    {
        public ItemCollection()
        {
        }
    }
}
