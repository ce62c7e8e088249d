/*
 * Holds nine bindable strings, Counter and Label0 to Label8, and reports changes to them through
 * INotifyPropertyChanged. Each property has its own backing field and the same setter: it compares
 * the incoming value with the stored one, stores it only when they differ, and then raises
 * PropertyChanged with that property's name if anyone has subscribed. Assigning an equal value
 * therefore changes nothing and raises no event, so bound views are not refreshed needlessly.
 */
using System.ComponentModel;

namespace EduClientEx
{
    public class PageInfoData : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts null, so the first non-null assignment raises an event, while assigning null
        /// first raises none.
        /// </summary>
        private string counter;
        public string Counter
        {
            get
            {
                return counter;
            }
            set
            {
                // String != compares characters, not references, so an equal string built
                // elsewhere leaves the field alone and raises no event.
                if (counter != value)
                {
                    counter = value;
                    // The event field is null while nothing is subscribed; without this check the
                    // invoke below would throw a NullReferenceException.
                    if (PropertyChanged != null)
                    {
                        // The name passed must match the property name exactly, or a binding
                        // listening for this property will not refresh.
                        PropertyChanged(this, new PropertyChangedEventArgs("Counter"));
                    }
                }
            }
        }
        /// <summary>
        /// Label0 to Label8 repeat the Counter pattern; adding or renaming one means changing the
        /// field, the property and the event name together.
        /// </summary>
        private string label0;
        public string Label0
        {
            get
            {
                return label0;
            }
            set
            {
                if (label0 != value)
                {
                    label0 = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Label0"));
                    }
                }
            }
        }
        private string label1;
        public string Label1
        {
            get
            {
                return label1;
            }
            set
            {
                if (label1 != value)
                {
                    label1 = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Label1"));
                    }
                }
            }
        }
        private string label2;
        public string Label2
        {
            get
            {
                return label2;
            }
            set
            {
                if (label2 != value)
                {
                    label2 = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Label2"));
                    }
                }
            }
        }
        private string label3;
        public string Label3
        {
            get
            {
                return label3;
            }
            set
            {
                if (label3 != value)
                {
                    label3 = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Label3"));
                    }
                }
            }
        }
        private string label4;
        public string Label4
        {
            get
            {
                return label4;
            }
            set
            {
                if (label4 != value)
                {
                    label4 = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Label4"));
                    }
                }
            }
        }
        private string label5;
        public string Label5
        {
            get
            {
                return label5;
            }
            set
            {
                if (label5 != value)
                {
                    label5 = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Label5"));
                    }
                }
            }
        }
        private string label6;
        public string Label6
        {
            get
            {
                return label6;
            }
            set
            {
                if (label6 != value)
                {
                    label6 = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Label6"));
                    }
                }
            }
        }
        private string label7;
        public string Label7
        {
            get
            {
                return label7;
            }
            set
            {
                if (label7 != value)
                {
                    label7 = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Label7"));
                    }
                }
            }
        }
        private string label8;
        public string Label8
        {
            get
            {
                return label8;
            }
            set
            {
                if (label8 != value)
                {
                    label8 = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Label8"));
                    }
                }
            }
        }
        /// <summary>
        /// Raised synchronously on whatever thread runs the setter, once for each real change of a
        /// value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
