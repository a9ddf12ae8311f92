/*
 * Base for collapsible list entries with header, description and child entries, which a filter can
 * show or hide. Entering the filter forces an entry open.
 */
using System.Collections.Generic;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;

namespace Garrolor.NotificationCenter.Config.Core.Model.Base
{
    public abstract class ExpandableItem : SimpleModelBase, IFilterable
    {
        public  string                  Header          { get { return Get(() => Header); } set { Set(() => Header, value); } }
        public  string                  Description     { get { return Get(() => Description); } set { Set(() => Description, value); } }
        public  bool                    IsExpanded      { get { return Get(() => IsExpanded); } set { Set(() => IsExpanded, value); } }
        /// <summary>
        /// Every change that leaves the entry within the filter also expands it; leaving the filter
        /// does not collapse it.
        /// </summary>
        public  bool                    IsWithinFilter  { get { return Get(() => IsWithinFilter); } set { Set(() => IsWithinFilter, value); if (IsWithinFilter) IsExpanded = true; } }
        public  RelayCommand            ToggleCommand   { get; set; }

        public  ExpandableItem() {
            ToggleCommand = new RelayCommand(() => IsExpanded = !IsExpanded);
            // New entries start within the filter, and so also start expanded.
            IsWithinFilter = true;
        }

        public override string ToString() {
            // Lets the header stand in wherever the entry is shown as text.
            return Header;
        }

        public abstract  IEnumerable<IFilterable> Children { get; } 
    }

}
