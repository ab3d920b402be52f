/*
 * Holds one node of a bindable process tree: a process id, a display name, child nodes of the same
 * type and an expanded flag, each raising change notification through the base class's SetValue. A
 * new node starts with the id -1, the name "(none)", an empty child list and the expanded flag
 * set.
 */
using System.Collections.ObjectModel;

using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.Processes.Models
{
    public class ProcessHierarchicalModel : ModelBase
    {
        private int _idProcess = -1;
        private string _name;
        private ObservableCollection<ProcessHierarchicalModel> _children;
        private bool _isExpanded;

        public int IDProcess
        {
            get { return _idProcess; }
            set { SetValue(() => IDProcess, ref _idProcess, ref value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetValue(() => Name, ref _name, ref value); }
        }

        public ObservableCollection<ProcessHierarchicalModel> Children
        {
            get { return _children; }
            set { SetValue(() => Children, ref _children, ref value); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetValue(() => IsExpanded, ref _isExpanded, ref value); }
        }

        public ProcessHierarchicalModel()
        {
            _name = "(none)";
            // Children is never null after construction, so callers can add child nodes straight
            // away.
            Children = new ObservableCollection<ProcessHierarchicalModel>();
            IsExpanded = true;
        }
    }
}
