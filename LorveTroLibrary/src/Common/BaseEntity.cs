/*
 * Base class for serializable data objects that report changes: subclasses call OnPropertyChanged
 * from each setter, passing themselves and the property name, and nothing is raised while no
 * handler is attached.
 */
using System;
using System.ComponentModel;

namespace LorveTroLibrary.Common
{
    [Serializable]
    public abstract class BaseEntity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(object source, string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(source, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
