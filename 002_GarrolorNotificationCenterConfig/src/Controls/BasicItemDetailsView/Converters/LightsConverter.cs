/*
 * Two one-way binding converters turn a NotifyTrigger into a flat list of its devices' actions:
 * LightsConverter gathers the actions of DeviceArduino devices, and SoundsConverter gathers those
 * of DeviceSound devices. Any other input yields null, and ConvertBack in both always returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;

#region Using Directives

#endregion

namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Converters
{
    public class LightsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            NotifyTrigger notifyTrigger = value as NotifyTrigger;
            if (notifyTrigger != null)
            {
                var result = new List<NotifyAction>();
                // OfType skips devices of other classes: a trigger with Arduino devices holding 2
                // and 3 actions, plus a sound device, gives 5 actions here.
                foreach (var deviceArduino in notifyTrigger.Devices.OfType<DeviceArduino>())
                {
                    result.AddRange(deviceArduino.Actions);
                }

                // A new list is built on each call, so it holds the actions as they were when the
                // binding evaluated.
                return result;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class SoundsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            NotifyTrigger notifyTrigger = value as NotifyTrigger;
            if (notifyTrigger != null)
            {
                var result = new List<NotifyAction>();
                // Same flattening as LightsConverter, restricted to sound devices.
                foreach (var deviceSound in notifyTrigger.Devices.OfType<DeviceSound>())
                {
                    result.AddRange(deviceSound.Actions);
                }

                return result;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
