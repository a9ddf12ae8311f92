/*
 * Gives the edit-packet view model a sample action at design time, with a fresh GUID tag, a fixed
 * description and empty output.
 */
using System;

namespace Garrolor.NotificationCenter.Config.Controls.EditPacketView.Design
{
    public class DesignEditPacketViewModel : EditPacketViewModel
    {
        public DesignEditPacketViewModel()
        {
            SelectedPacket = new Core.Model.Base.NotifyAction
            {
                TagName = Guid.NewGuid().ToString(),
                Description = "New TCP/IP Action",
                Output = ""
            };
        }
    }
}
