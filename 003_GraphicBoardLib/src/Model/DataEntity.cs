/*
 * Base model that never reports a validation error: the per-column indexer returns an empty string
 * for every column, Error starts empty, and change notification comes from PropertyChangeBase.
 */
using System.ComponentModel;
using GraphicBoardLib.ViewModel;

namespace GraphicBoardLib.Model
{
	public class DataEntity : PropertyChangeBase,IDataErrorInfo
	{
        public string this[string columnName]
        {
            get { return string.Empty; }
        }

        public string Error
        {
            get;
            set;
        }

        public DataEntity()
        {
            this.Error = string.Empty;
        }
	}
}
