/*
 * Design-time tree view model that fills the tree from DeviceService.DesignData through a new
 * DeviceService, using the parameterless base constructor, so no mediator handlers or commands
 * exist.
 */
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using Garrolor.NotificationCenter.Config.Core.Service;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;

#region Using Directives

#endregion

namespace Garrolor.NotificationCenter.Config.Controls.ActionsTreeView.Design
{
    public class DesignActionsTreeViewModel : ActionsTreeViewModel
    {
        public DesignActionsTreeViewModel()
        {
            DeviceService = new DeviceService {Devices = Core.Service.DeviceService.DesignData};
        }
    }
}
