/*
 * Design-time view model for the sound editor. Because it goes through the parameterless base
 * constructor, it has no device service or commands. It fills the selected sound, the description,
 * the short file name and a very long path with sample values for laying out the form.
 */
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using System;

namespace Garrolor.NotificationCenter.Config.Controls.EditSoundView.Design
{
    public class DesignEditSoundViewModel : EditSoundViewModel
    {
        public DesignEditSoundViewModel()
        {
            SelectedSound = new NotifyAction
            {
                TagName = Guid.NewGuid().ToString(),
                Description = "",
                Output = ""
            };
            EditDescription = "Play a new sound...";
            SoundSafeFilename = "File.wav";
            EditSoundFilename = "Folder\\SubFolder\\Folder\\SubFolder\\Folder\\SubFolder\\Folder\\SubFolder\\Folder\\SubFolder\\Folder\\SubFolder\\Folder\\SubFolder\\Folder\\SubFolder\\Folder\\SubFolder\\File.wav";

        }
    }
}
