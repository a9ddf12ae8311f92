/*
 * Design-time view model built on the parameterless base constructor, so it has none of the
 * runtime services or commands. It shows the first sample product with all its triggers, the dark
 * theme and an inactive search.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Garrolor.NotificationCenter.Config.Core.Service;
using Garrolor.NotificationCenter.Config.Core.Settings;

namespace Garrolor.NotificationCenter.Config.Screens.BasicView.Design
{
    /// <summary>
    /// ViewModel which is used in Design Time
    /// </summary>
    public class DesignBasicViewModel : BasicViewModel
    {
        public DesignBasicViewModel()
        {
            _productService = new ProductService()
            {
                Products = ProductService.DesignData,
            };
            // First() needs DesignData to hold at least one product.
            Product = _productService.Products.First();
            ProductTriggers = new ObservableCollection<Core.Model.Base.NotifyTrigger>(Product.Triggers);
            WindowTheme = ThemeType.Dark;
            IsSearchingInNotification = false;
            SearchingStringInNotification = "";
        }
    }
}
