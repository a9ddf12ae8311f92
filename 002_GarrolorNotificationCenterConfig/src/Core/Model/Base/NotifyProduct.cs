/*
 * Holds one product and its triggers as a filterable tree node, and converts between those
 * triggers and the NotificationAppEvent list used by the notification service. The conversion in
 * both directions uses AutoMapper, so matching maps must be registered before Events is read or
 * written. The product counts as visible in the filter when any of its triggers is.
 */
#region references

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AutoMapper;
using Garrolor.NotificationCenter.Config.Core.Contracts.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using NotificationServiceLibrary;
using WaiMvvmToolkit.Base;

#endregion

namespace Garrolor.NotificationCenter.Config.Core.Model.Base
{
    public class NotifyProduct : ExpandableItem, INotificationApplication
    {
        public ObservableCollection<NotifyTrigger> Triggers
        {
            get { return Get<ObservableCollection<NotifyTrigger>>(() => Triggers); }
            set { Set(() => Triggers, value); }
        }

        public override IEnumerable<IFilterable> Children => Triggers;

        #region Expression impl

        [DependsUpon(nameof(IsWithinFilter))]
        public bool HasVisibleChildren
        {
            get
            {
                // With no triggers, or a null Triggers, the product is hidden.
                if (Triggers != null && Triggers.Count > 0)
                {
                    return Triggers.Any(x => x.HasVisibleChildren);
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        public Guid ID { get; set; }

        public string Version
        {
            get { return Get<string>(() => Version); }
            set { Set(() => Version, value); }
        }

        /// <summary>
        /// AppName is stored under the Header key, so it always equals the header shown in the
        /// tree.
        /// </summary>
        public string AppName
        {
            get { return Get<string>(() => Header); }
            set { Set(() => Header, value); }
        }

        public string Schema { get; set; }

        /// <summary>
        /// A missing schema shows as a wildcard, for example Header "Alarm" with Schema null gives
        /// "Alarm *".
        /// </summary>
        public string HeaderAndSchema
        {
            get { return $"{Header} {Schema ?? "*"}"; }
        }

        /// <summary>
        /// The getter maps every trigger into a new list on each read, so changing that list leaves
        /// Triggers as it is.
        /// </summary>
        public List<NotificationAppEvent> Events
        {
            get
            {
                var events = new List<NotificationAppEvent>();

                if (Triggers == null)
                {
                    return events;
                }

                foreach (var trigger in Triggers)
                {
                    events.Add(Mapper.Map<NotificationAppEvent>(trigger));
                }

                return events;
            }
            // A null value clears Triggers; any other value is mapped item by item into the current
            // collection, which is created first if it is null and emptied otherwise.
            set
            {
                if (value == null)
                {
                    Triggers = null;
                }
                else
                {
                    if (Triggers == null)
                    {
                        Triggers = new ObservableCollection<NotifyTrigger>();
                    }
                    else
                    {
                        Triggers.Clear();
                    }

                    foreach (var appEvent in value)
                    {
                        Triggers.Add(Mapper.Map<NotifyTrigger>(appEvent));
                    }
                }
            }
        }
    }
}
