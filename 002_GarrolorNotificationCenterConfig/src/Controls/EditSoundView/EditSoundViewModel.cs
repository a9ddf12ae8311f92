/*
 * Backs the dialog that adds or edits a sound action. Assigning SelectedSound snapshots its
 * header, description and output, and derives the editable description and a file path inside the
 * install data Sound folder. Browse picks another file. Done is enabled only while that file
 * exists and the description is valid. It copies the file into the Sound folder and stores the
 * bare name as the output. It then either adds a new one-shot action plus a looping twin, or
 * updates every action that shares the old output. Cancel discards a new action through the
 * mediator or restores the snapshot, and both commands close the active window.
 */
using Garrolor.NotificationCenter.Config.Core;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using Garrolor.NotificationCenter.Config.Core.Utils;
using Garrolor.NotificationCenter.Config.Properties;
using Microsoft.Practices.Unity;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using WaiMvvmToolkit;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;

namespace Garrolor.NotificationCenter.Config.Controls.EditSoundView
{
    public class EditSoundViewModel : ViewModelBase
    {
        /// <summary>
        /// This is null when the object is built through the parameterless constructor, as the
        /// design-time subclass is. IsValidDescription reads it.
        /// </summary>
        private readonly IDeviceService _deviceService;

        public NotifyAction SelectedSound
        {
            get => Get<NotifyAction>();
            set
            {
                Set(value);

                if (value == null) return;

                TemporaryHeader = value.Header;
                EditDescription = TemporaryDescription = value.Description;
                TemporaryOutput = value.Output;

                // A sound's file lies in the Sound folder under its bare name.
                EditSoundFilename = Path.Combine(SoundsDestFolder, SoundSafeFilename = Path.GetFileName(value.Output) ?? string.Empty);
            }
        }

        public string TemporaryHeader { get; set; }

        public string TemporaryDescription { get; set; }

        /// <summary>
        /// Done and IsValidDescription also use this original output to find the actions that share
        /// the sound's file.
        /// </summary>
        public string TemporaryOutput { get; set; }

        public string SoundSafeFilename
        {
            get => Get<string>(() => SoundSafeFilename);
            set => Set(() => SoundSafeFilename, value);
        }

        public string EditSoundFilename
        {
            get => Get<string>(() => EditSoundFilename);
            set
            {
                // Done's enabled state depends on this path, so any change re-queries it. The null
                // check covers assignments made before DoneCommand exists, such as those from the
                // design-time subclass.
                if (Set(() => EditSoundFilename, value)) DoneCommand?.RaiseCanExecuteChanged();
            }
        }

        public string EditDescription
        {
            get => Get<string>(() => EditDescription);
            set
            {
                if (Set(() => EditDescription, value)) DoneCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The folder path ends in a backslash, so Path.Combine appends a file name without adding
        /// another one.
        /// </summary>
        private static string SoundsDestFolder => RegistryHelper.InstallDataPath + "\\Sound\\";

        /// <summary>
        /// Only an existing file counts. A path derived from an action whose file is absent from
        /// the Sound folder keeps Done disabled until Browse picks a file.
        /// </summary>
        private bool IsValidFileName   => EditSoundFilename != null && File.Exists(EditSoundFilename);

        private bool IsValidDescription
        {
            get
            {
                // Only the first DeviceSound device is checked. If there is none, no description
                // is valid.
                var notifyDevice = _deviceService.Devices.FirstOrDefault(x => x is DeviceSound);

                if (notifyDevice == null) return false;

                // Because && binds tighter than ||, an action passes if its description differs,
                // or if it has the same description and the original output while the sound is not
                // new. For example, when editing an existing sound on bell.wav named Door, its
                // twin (Door, bell.wav) passes, but another action named Door on horn.wav blocks
                // the edit. For a new sound, any action named Door blocks it. The
                // CommonStrings_PlaysNewSound text is rejected in any letter case.
                return string.Compare(EditDescription, Resources.CommonStrings_PlaysNewSound, StringComparison.CurrentCultureIgnoreCase) != 0 && notifyDevice.Actions.All(notifyAction => notifyAction.Description != EditDescription || notifyAction.Output == TemporaryOutput && !SelectedSound.IsNew);
            }
        }

        public RelayCommand BrowseCommand { get; set; }
        public RelayCommand DoneCommand   { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public EditSoundViewModel(IDeviceService i_DeviceService)
        {
            _deviceService = i_DeviceService;

            BrowseCommand = new RelayCommand(() =>
            {
                var openFileDialog = new Microsoft.Win32.OpenFileDialog
                {
                    Filter          = Resources.EditSoundVM_Filter,
                    DefaultExt      = "MP3",
                    AddExtension    = true,
                    Title           = Resources.EditSoundVM_Title,
                    ValidateNames   = true,
                    CheckFileExists = true,
                    CheckPathExists = true,
                    Multiselect     = false
                };
                // ShowDialog returns a nullable bool, so a cancelled or closed dialog leaves the
                // fields unchanged.
                if (openFileDialog.ShowDialog() != true) return;

                EditSoundFilename = openFileDialog.FileName;
                SoundSafeFilename = openFileDialog.SafeFileName;

                DoneCommand.RaiseCanExecuteChanged();
            });

            DoneCommand = new RelayCommand(() =>
            {
                if (!IsValidDescription) return;

                var fileName = Path.GetFileName(EditSoundFilename);

                if (fileName == null) return;

                if (!Directory.Exists(SoundsDestFolder)) Directory.CreateDirectory(SoundsDestFolder);

                var destFileName = Path.Combine(SoundsDestFolder, fileName);

                // A file already at the destination path is not copied onto itself. Any other
                // source overwrites a same-named file in the Sound folder. For example,
                // C:\Music\bell.wav is copied to the Sound folder and the output becomes bell.wav.
                if (EditSoundFilename != destFileName) File.Copy(EditSoundFilename, destFileName, true);

                SelectedSound.Output = fileName;
                SelectedSound.Description = EditDescription;

                // IsNew is read here and cleared only afterwards, because this branch depends on
                // it.
                if (SelectedSound.IsNew)
                {
                    SelectedSound.Continuous = false;

                    if (SelectedSound.Parent != null && SelectedSound.Parent.Actions != null)
                    {
                        // The selected sound becomes the one-shot action and is announced with its
                        // parent. The continuous twin, with a random GUID header and the same
                        // description and file, is added to the same parent without an AddedAction
                        // message.
                        SelectedSound.Parent.Actions.Add(SelectedSound);
                        IoC.UnityContainer.Resolve<IMediator>().NotifyColleagues(MediatorMessages.AddedAction, new object[] { SelectedSound.Parent, SelectedSound });

                        var notifyAction = new NotifyAction
                        {
                            Header       = Guid.NewGuid().ToString(),
                            Description  = SelectedSound.Description,
                            Output       = SelectedSound.Output,
                            IsNew        = false,
                            Parent       = SelectedSound.Parent,
                            Continuous   = true
                        };

                        SelectedSound.Parent.Actions.Add(notifyAction);
                    }
                }
                else
                {
                    // The sound's looping copy holds the same file and stays the same sound.
                    foreach (var notifyAction in i_DeviceService.Devices.Where(x => x.Actions.Contains(SelectedSound)).SelectMany(x => x.Actions).Where(x => x.Output == TemporaryOutput))
                    {
                        // Matches are found by the original output. Renaming bell.wav to horn.wav
                        // therefore updates the selected sound and every action on its devices
                        // that still pointed at bell.wav.
                        notifyAction.Output      = fileName;
                        notifyAction.Description = EditDescription;
                    }
                }

                SelectedSound.IsNew = false;

                // Saves every device, not just this action, before the window closes.
                i_DeviceService.SaveAll();

                Window window = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);
                window?.Close();
            }, () => IsValidFileName && IsValidDescription);

            CancelCommand = new RelayCommand(() =>
            {
                // A new action is handed with its parent to the RemovedAction listeners rather
                // than restored.
                if (SelectedSound.IsNew)
                    IoC.UnityContainer.Resolve<IMediator>().NotifyColleagues(MediatorMessages.RemovedAction, new object[] { SelectedSound.Parent, SelectedSound });
                else
                {
                    SelectedSound.Header      = TemporaryHeader;
                    SelectedSound.Description = TemporaryDescription;
                    SelectedSound.Output      = TemporaryOutput;
                }

                Window window = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);
                window?.Close();
            });
        }

        /// <summary>
        /// Leaves _deviceService and all three commands null. The design-time subclass is built
        /// through this constructor.
        /// </summary>
        public EditSoundViewModel()
        {
            
        }

        public override void Load()
        {
            Logger.Debug("Loaded");
            // Clears only the short file name. SelectedSound and the other fields keep their
            // values.
            SoundSafeFilename = "";
        }

        public override void UnLoad()
        {
            Logger.Debug("UnLoaded");
        }
    }
}
