/*
 * A node for a checkable tree: each node holds its display text, a collection of child nodes and a
 * list of parent nodes, plus one group of properties that describe an archive file and another
 * that describe a time mark. IsChecked is the only property that raises PropertyChanged, so a
 * bound view sees check changes but not later changes to the other properties. The constructor
 * creates both node collections empty, so callers can add to them at once.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace IU_LogDataGraph
{
    public class TreeNodeClass : INotifyPropertyChanged
    {
        private bool _isChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Text { get; set; }
        /// <summary>
        /// ObservableCollection raises collection-change notifications, so adding or removing a
        /// child shows up in anything bound to it.
        /// </summary>
        public ObservableCollection<TreeNodeClass> Children { get; set; }
        public List<TreeNodeClass> Parent { get; set; }

        // архив файлов
        public string Filename { get; set; }
        public string Fullpath { get; set; }
        public int Year { get; set; }
        public int NumTeam { get; set; }
        public int NumWell { get; set; }
        public int IndexRepeat { get; set; }
        public TypeArchiveNodes TypeArchiveNode { get; set; }

        // метки времени
        public int Position { get; set; }
        public int RecCount { get; set; }
        public TypeTimeNodes TypeTimeNode { get; set; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // The value is stored and the event is raised even when the new value equals the
                // old one.
                _isChecked = value;
                if (PropertyChanged != null)
                {
                    // The event name must match the property name exactly, or bindings to
                    // IsChecked will not update.
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
                }
            }
        }

        public TreeNodeClass()
        {
            Children = new ObservableCollection<TreeNodeClass>();
            Parent = new List<TreeNodeClass>();
        }
    }
}
