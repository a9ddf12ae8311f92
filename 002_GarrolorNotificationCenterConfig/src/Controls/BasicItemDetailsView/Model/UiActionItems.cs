/*
 * Items for the action lists in the details view. UiActions holds a list of NotifyAction with a
 * description and a type, while BulbActionItems adds a brush and SoundActionItems adds an output
 * name.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Garrolor.NotificationCenter.Config.Core.Model.Base;

#region Using Directives

#endregion

namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Model
{
    public class UiActions : ViewModelBase
    {
        public UiActions()
        {
            // Starts with an empty action list and the Normal type.
            Actions = new List<NotifyAction>();
            Type = UiActionType.Normal;
        }

        /// <summary>
        /// A plain auto-property, unlike the others, which go through Get and Set.
        /// </summary>
        public List<NotifyAction> Actions { get; set; }
        public string Description { get { return Get(() => Description); } set { Set(() => Description, value); } }
        public UiActionType Type { get { return Get(() => Type); } set { Set(() => Type, value); } }
    }

    public class BulbActionItems : UiActions
    {
        public SolidColorBrush BulbBrush { get { return Get(() => BulbBrush); } set { Set(() => BulbBrush, value); } }
    }

    public class SoundActionItems : UiActions
    {
        public string Output { get { return Get(() => Output); } set { Set(() => Output, value); } }
    }
}
