using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Garrolor.NotificationCenter.Config.Screens.BasicView.Converters
{
    /// <summary>
    /// Converter class for ProductName -> BrushType
    /// </summary>
    [ValueConversion(typeof (bool), typeof (Brush))]
    public class ProductNameToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Converts data between Source Type and Target Type based on the ProductName
        /// </summary>
        /// <param name="i_Value"></param>
        /// <param name="i_TargetType"></param>
        /// <param name="i_Parameter"></param>
        /// <param name="i_Culture"></param>
        /// <returns></returns>
        public object Convert(object i_Value, Type i_TargetType, object i_Parameter, System.Globalization.CultureInfo i_Culture)
        {
            string resName = ((string)i_Value).Replace("-", "") + "_xaml";
            object res = FrameElement.TryFindResource(resName) ?? FrameElement.TryFindResource(resName.ToLower());
            if (res == null)
                res = new SolidColorBrush(Colors.Transparent);
            return res;
        }

        /// <summary>
        /// For this application it is not used ,So currently not implemented
        /// </summary>
        /// <param name="i_Value"></param>
        /// <param name="i_TargetType"></param>
        /// <param name="i_Parameter"></param>
        /// <param name="i_Culture"></param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object i_Value, Type i_TargetType,
            object i_Parameter, System.Globalization.CultureInfo i_Culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// DummyElement for getting resource based on ProductName
        /// </summary>
        public readonly FrameworkElement FrameElement = new FrameworkElement();
    }
}
