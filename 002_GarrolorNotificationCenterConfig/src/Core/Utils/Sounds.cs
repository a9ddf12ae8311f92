/*
 * Holds a fixed table that pairs sound file names with tag strings and looks up a tag by file
 * name. SoundHelper builds the 27-entry list in its static constructor. UniqueTagFromOutput
 * searches the list case-insensitively and returns a caller-supplied fallback when no file name
 * matches.
 */
using System.Collections.Generic;
using System.Linq;

namespace Garrolor.NotificationCenter.Config.Core.Utils
{
    /// <summary>
    /// One table row: a tag string and the sound file name it stands for.
    /// </summary>
    class Sounds
    {
        public string TagId { get; set; }
        public string Output { get; set; }
    }

    public static class SoundHelper
    {
        /// <summary>
        /// Filled once by the static constructor and only read afterwards.
        /// </summary>
        private static List<Sounds> AvailableSounds { get; set; }

        static SoundHelper()
        {
            // Each file name appears once, so a lookup by name can match at most one row. Several
            // tags share long suffixes, but all are distinct strings.
            AvailableSounds = new List<Sounds>()
            {
                new Sounds{TagId = "3996972F-FAFA-482A-AEA8-6C0349A6CABD", Output = "Alarm01.wav"},
                new Sounds{TagId = "4006972F-FAFA-482A-AEA8-6C0349A6CABD", Output = "Alarm02.wav"},
                new Sounds{TagId = "2E76723E-04E4-4C6F-89FE-45749F167AAF", Output = "Alarm03.wav"},
                new Sounds{TagId = "62D654A2-9412-4E85-BEA6-4C1FCE426754", Output = "Alarm04.wav"},
                new Sounds{TagId = "D1AA8E9D-A228-4208-A847-56BC40ED93B8", Output = "Alarm05.wav"},
                new Sounds{TagId = "E2AA8E9D-A228-4208-A847-56BC40ED93B8", Output = "Alarm06.wav"},
                new Sounds{TagId = "44448E9D-A228-4208-A847-56BC40ED93B8", Output = "Alarm07.wav"},
                new Sounds{TagId = "55558E9D-A228-4208-A847-56BC40ED93B8", Output = "Alarm08.wav"},
                new Sounds{TagId = "0AAA8E9D-A228-4208-A847-56BC40ED93B8", Output = "Alarm09.wav"},
                new Sounds{TagId = "66668E9D-A228-4208-A847-56BC40ED93B8", Output = "Alarm10.wav"},
                new Sounds{TagId = "1BAA8E9D-A228-4208-A847-56BC40ED93B8", Output = "Alarm11.wav"},
                new Sounds{TagId = "2CAA8E9D-A228-4208-A847-56BC40ED93B8", Output = "Alert01.wav"},
                new Sounds{TagId = "3DBA8E9D-A228-4208-A847-56BC40ED93B8", Output = "Alert02.wav"},
                new Sounds{TagId = "4ECA8E9D-A228-4208-A847-56BC40ED93B8", Output = "Alert03.wav"},
                new Sounds{TagId = "3DAA8E9D-A228-4208-A847-56BC40ED93B8", Output = "Chimes01.wav"},
                new Sounds{TagId = "4EAA8E9D-A228-4208-A847-56BC40ED93B8", Output = "Chimes02.wav"},
                new Sounds{TagId = "5FAA8E9D-A228-4208-A847-56BC40ED93B8", Output = "Chimes03.wav"},
                new Sounds{TagId = "7BBB8E9D-A228-4208-A847-56BC40ED93B8", Output = "Windows01.wav"},
                new Sounds{TagId = "6AAA8E9D-A228-4208-A847-56BC40ED93B8", Output = "Windows02.wav"},
                new Sounds{TagId = "7BAA8E9D-A228-4208-A847-56BC40ED93B8", Output = "Windows03.wav"},
                new Sounds{TagId = "7BAA8E9D-9876-4208-A847-56BC40ED93B8", Output = "Windows04.wav"},
                new Sounds{TagId = "7BAA8E9D-A228-5432-A847-56BC40ED93B8", Output = "Windows05.wav"},
                new Sounds{TagId = "7BAA8E9D-A228-4208-4321-56BC40ED93B8", Output = "Windows06.wav"},
                new Sounds{TagId = "7BAA8E9D-A228-4208-FEDC-56BC40ED93B8", Output = "Windows07.wav"},
                new Sounds{TagId = "7BAA8E9D-A228-EDCB-A847-56BC40ED93B8", Output = "Windows08.wav"},
                new Sounds{TagId = "7BAA8E9D-DCBA-4208-A847-56BC40ED93B8", Output = "Windows09.wav"},
                new Sounds{TagId = "7BAA8E9D-A987-4208-A847-56BC40ED93B8", Output = "Windows10.wav"},
            };
        }

        /// <summary>
        /// Both sides are upper-cased before comparing, so "alarm03.WAV" matches "Alarm03.wav" and
        /// returns that row's tag. A name not in the table, such as "Beep.wav", returns i_FallBack
        /// unchanged. i_Output must not be null, because it is upper-cased for each row compared.
        /// </summary>
        public static string UniqueTagFromOutput(string i_Output, string i_FallBack)
        {
            var sound = AvailableSounds.FirstOrDefault(i_Sound => i_Sound.Output.ToUpper().Equals(i_Output.ToUpper()));

            if (sound != null)
            {
                return sound.TagId;
            }
            else
            {
                return i_FallBack;
            }
        }
    }
}
