/*
 * Models a sound output device for notification actions. The constructor lists the DirectSound
 * output devices, picks the first as the default and resolves the mediator. Picking a device by
 * name goes through Header, which keeps SelectedSoundDevice in step. Creating or editing an action
 * sends a mediator request to open the sound-action editor. Testing toggles playback of the
 * action's file from the install data "Sound" folder, and the player's MediaEnded event clears the
 * playing flag.
 */
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Utils;
using GenericDeviceLibrary;
using NAudio.Wave;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using WaiMvvmToolkit.Interfaces;
using WaiMvvmToolkit;
using WaiMvvmToolkit.Base;
using Microsoft.Practices.Unity;
using System.Windows.Media;
using Garrolor.NotificationCenter.Config.Properties;

namespace Garrolor.NotificationCenter.Config.Core.Model.Device
{
	public class DeviceSound : NotifyDevice, IGenericDeviceSound
	{
		#region Properties

		/// <summary>
		/// Pairs each DirectSound device GUID with its description, in the same order as
		/// SoundDeviceNames.
		/// </summary>
		public ObservableCollection<KeyValuePair<Guid, string>> AvailableSoundDevices
		{ 
			get { return Get(() => AvailableSoundDevices); } 
			set { Set(() => AvailableSoundDevices, value); } 
		}

		public Guid SelectedSoundDevice 
		{ 
			get { return Get(() => SelectedSoundDevice); } 
			set { Set(() => SelectedSoundDevice, value); } 
		}

		/// <summary>
		/// The name is stored in Header, so setting it also re-resolves SelectedSoundDevice from
		/// that name.
		/// </summary>
		public string SelectedSoundDeviceName
		{
			get { return Header; }
			set 
			{
				Header = value;
				UpdateSelectedSoundDevice();
			}
		}

		/// <summary>
		/// Drives the toggle in DoTest: true means the next test call stops playback instead of
		/// starting it.
		/// </summary>
		public bool SoundEventPlaying
		{
			get { return Get(() => SoundEventPlaying); }
			set { Set(() => SoundEventPlaying, value); }
		}

		string NotificationServiceBaseDirectory
		{
			get;
			set;
		}

		#endregion

		#region IMediator

		public IMediator Mediator
		{
			get;
			set;
		}

		#endregion

		public MediaPlayer MediaPlayerControl
		{
			get;
			set;
		}

		#region "Functions"

		/// <summary>
		///  Update the SelectedSoundDevice Attribute
		///  so it matches the first device whose name equals the Header
		/// </summary>
		private void UpdateSelectedSoundDevice()
		{
			// Matching ignores case, so a Header of "speakers" finds an entry described as
			// "Speakers". If nothing matches, SelectedSoundDevice keeps its previous value.
			IEnumerable<KeyValuePair<Guid, string>> foundDevices 
				= AvailableSoundDevices.Where(availableSoundDevice => availableSoundDevice.Value.ToUpper().Equals(Header.ToUpper()));

			// Only the first match is used; the break ends the loop after it.
			foreach (KeyValuePair<Guid, string> foundDevice in foundDevices)
			{
				SelectedSoundDevice = foundDevice.Key;
				break;
			}
		}
		#endregion

		#region UI Binding Attributes

		/// <summary>
		/// Return a Collection with a simple list of devicenames
		/// used for the UI
		/// </summary>
		public Collection<string> SoundDeviceNames { get; private set; }
		#endregion

		#region "Functions"

		public DeviceSound()
		{
			DeviceType = GenericDeviceType.Sound;
			AvailableSoundDevices 				= new ObservableCollection<KeyValuePair<Guid, string>>();
			SoundDeviceNames 	  				= new Collection<string>();

			// Both collections are filled in one pass, so index i of SoundDeviceNames describes
			// AvailableSoundDevices[i].
			foreach (DirectSoundDeviceInfo deviceInfo in DirectSoundOut.Devices)
			{
				AvailableSoundDevices.Add(new KeyValuePair<Guid, string>(deviceInfo.Guid, deviceInfo.Description));
				SoundDeviceNames.Add(deviceInfo.Description);
			}
			NotificationServiceBaseDirectory = RegistryHelper.InstallDataPath;
			// Must follow the device enumeration, because it reads the first entry of
			// AvailableSoundDevices.
			SetSoundDevice();

			Active = true;

			MediaPlayerControl = new MediaPlayer();
			MediaPlayerControl.MediaEnded += new EventHandler(OnMediaEnded);
			// DoNew and DoEdit send their editor requests through this instance.
			Mediator = IoC.UnityContainer.Resolve<IMediator>();
		}

		/// <summary>
		/// Resets the flag when playback finishes on its own, so the next test starts playing
		/// again.
		/// </summary>
		private void OnMediaEnded(object sender, EventArgs e)
		{
			SoundEventPlaying = false;
		}

		/// <summary>
		/// Take the first available sound device as the selected one
		/// </summary>
		private void SetSoundDevice()
		{
			if (AvailableSoundDevices.Count > 0)
			{
				Header = AvailableSoundDevices[0].Value;
				SelectedSoundDevice = AvailableSoundDevices[0].Key;
			}
			else
			{
				// With no devices, Header falls back to the resource text and the GUID to the
				// default value.
				Header = Garrolor.NotificationCenter.Config.Properties.Resources.NewDeviceSound_Header;
				SelectedSoundDevice = new Guid();
			}
		}
		
		#endregion

		public override bool CanDoNew()
		{
			return Security.IsAdmin;
		}

		public override void DoNew()
		{
			NotifyAction notifyAction = new NotifyAction
			{
				Header = Guid.NewGuid().ToString(),
				Description = string.Empty,
				Output = string.Empty,
				IsNew = true,
				Parent = this
			};
			// open edit dialog
			Mediator.NotifyColleagues(WindowEvents.OpenEditActionSoundWindow, notifyAction);
		}

		public override bool CanDoEdit(NotifyAction i_Arg)
		{
			return true;
		}

		public override void DoEdit(NotifyAction i_NotifyAction)
		{
			// open edit dialog
			Mediator.NotifyColleagues(WindowEvents.OpenEditActionSoundWindow, i_NotifyAction);
		}

		public override bool CanDoTest(NotifyAction i_NotifyAction)
		{
			if(i_NotifyAction!=null)
			{
				// Only the file name of Output is kept; for example, "C:\x\beep.wav" is looked up
				// as "<InstallDataPath>\Sound\beep.wav".
				string filename = Path.GetFileName(i_NotifyAction.Output);
				if(filename!=null)
				{
					string path = Path.Combine(NotificationServiceBaseDirectory + @"\Sound\", filename);
					return (i_NotifyAction.Output != null && File.Exists(path));
				}
			}
		    return false;
		}

		/// <summary>
		/// test the audiodevice and file
		/// </summary>
		public override void DoTest(NotifyAction i_NotifyAction)
		{
			try
			{
				if (MediaPlayerControl != null)
				{
					if (SoundEventPlaying == false)
					{
						string filename = Path.GetFileName(i_NotifyAction.Output);
						if(filename!=null)
						{
							// Builds the same path that CanDoTest checks, so tests only start for
							// files that exist.
							string path = NotificationServiceBaseDirectory + @"\Sound\" + filename;
							MediaPlayerControl.Open(new Uri(path));
							MediaPlayerControl.Play();
							// The flag is set only after Play returns; if Open or Play throws, it
							// stays false.
							SoundEventPlaying = true;
						}
					}
					else
					{
						MediaPlayerControl.Stop();
						MediaPlayerControl.Close();
						SoundEventPlaying = false;

					}
				}

			}
			catch (Exception ex)
			{
				// Failures are logged and not rethrown, so a failed test leaves the UI running.
				SimpleModelBase.Logger.DebugException(ex.Message, ex);
			}
			
		}
	}
}
