/*
 * Gives the notification tree a product service at design time whose Products list is the
 * service's static design data, so the tree shows sample content.
 */
using Garrolor.NotificationCenter.Config.Core.Service;

namespace Garrolor.NotificationCenter.Config.Controls.NotificationTreeView.Design
{
    public class DesignNotificationTreeViewModel : NotificationTreeViewModel
    {
        public DesignNotificationTreeViewModel()
        {
            ProductService = new ProductService
            {
                Products = Core.Service.ProductService.DesignData
            };
        }
    }
}
