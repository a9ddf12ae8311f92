/*
 * Stand-in for the settings library (not the real one): where the values are read from and written to.
 */
using System.Collections.Generic;

namespace Cannoli.UniversalSettings.Interfaces
{
    public interface ISettingsProvider
    {
        Dictionary<string, string> Load();
        void Save(Dictionary<string, string> i_Values);
    }
}
