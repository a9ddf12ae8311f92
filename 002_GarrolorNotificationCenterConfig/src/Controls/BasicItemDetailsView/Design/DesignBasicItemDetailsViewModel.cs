/*
 * Design-time details view model that shows the first trigger of the first design product and six
 * sample bulb colours.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Service;
using Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Model;

#region Using Directives

#endregion

namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Design
{
    public class DesignBasicItemDetailsViewModel : BasicItemDetailsViewModel
    {
        public DesignBasicItemDetailsViewModel()
        {
            Trigger = ProductService.DesignData[0].Triggers.First();
            // The six brushes are white, yellow, cyan, red, blue and green. Only BulbBrush is set,
            // so each item keeps the UiActions defaults: an empty action list and the Normal type.
            AvailableLightBrushes = new ObservableCollection<BulbActionItems>
            {
                new BulbActionItems {BulbBrush = new SolidColorBrush(Color.FromRgb(255, 255, 255))}, 
                new BulbActionItems {BulbBrush = new SolidColorBrush(Color.FromRgb(255, 255, 0))},
                new BulbActionItems {BulbBrush = new SolidColorBrush(Color.FromRgb(0, 255, 255))}, 
                new BulbActionItems {BulbBrush = new SolidColorBrush(Color.FromRgb(255, 0, 0))},
                new BulbActionItems {BulbBrush = new SolidColorBrush(Color.FromRgb(0, 0, 255))},
                new BulbActionItems {BulbBrush = new SolidColorBrush(Color.FromRgb(0, 255, 0))}
            };
        }
    }
}
