/*
 * Design-time view model for the editor behind EditArduinoView. Because it goes through the
 * parameterless base constructor, it has no device service or commands. It fills the selected
 * action with sample values.
 */
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using System;

namespace Garrolor.NotificationCenter.Config.Controls.EditArduinoView.Design
{
    public class DesignEditArduinoViewModel: EditArduinoViewModel
    {
        public DesignEditArduinoViewModel()
        {
            SelectedArduino = new NotifyAction
            {
                TagName     = Guid.NewGuid().ToString(),
                Description = "New RS-232 Action",
                Output      = ""
            };
        }   
    }
}
