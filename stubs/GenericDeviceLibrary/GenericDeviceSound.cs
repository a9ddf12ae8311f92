/*
 * Stand-in for the generic device library (not the real one): a sound device, which plays an
 * output's sound file on the selected DirectSound device through NAudio. A bare file name is looked
 * for in the Sound folder of the data folder.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using NAudio.Wave;

namespace GenericDeviceLibrary
{
    public class GenericDeviceSound : GenericDevice, IGenericDeviceSound
    {
        public GenericDeviceSound() : base(GenericDeviceType.Sound)
        {
        }

        public Guid SelectedSoundDevice { get; set; }

        internal override void WriteSettings(XElement i_Element)
        {
            i_Element.Add(Attribute(nameof(SelectedSoundDevice), SelectedSoundDevice));
        }

        internal override void ReadSettings(XElement i_Element)
        {
            SelectedSoundDevice = (Guid)i_Element.Attribute(nameof(SelectedSoundDevice));
        }

        internal override void Send(GenericOutput i_Output, string i_DataFolder)
        {
            string file = Path.GetFileName(i_Output.Output) == i_Output.Output
                              ? Path.Combine(i_DataFolder, "Sound", i_Output.Output)
                              : i_Output.Output;

            using (var reader = new AudioFileReader(file))
            using (var player = new DirectSoundOut(SelectedSoundDevice))
            {
                player.Init(reader);
                player.Play();
                while (player.PlaybackState == PlaybackState.Playing)
                {
                    Thread.Sleep(50);
                }
            }
        }
    }
}
