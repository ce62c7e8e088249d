using System.Collections.ObjectModel;
using System.ComponentModel;

namespace GraphicBoardLib.Model
{
    /// <summary>
    /// One page of the open document, as the page selector lists it.
    /// </summary>
    public class PageEntity : DataEntity
    {
        public PageEntity(int index)
        {
            Index = index;
        }

        /// <summary>
        /// The page number, counted from 1.
        /// </summary>
        public int Index { get; private set; }
    }

    /// <summary>
    /// The pages of the open document and the one selected, which the page selector binds to.
    /// </summary>
    public class PageCollection : ObservableCollection<PageEntity>
    {
        private PageEntity selectedObject;

        public PageEntity SelectedObject
        {
            get { return selectedObject; }
            set
            {
                selectedObject = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SelectedObject"));
            }
        }
    }
}
