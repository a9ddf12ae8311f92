/*
 * The main window, whichever mode opened it; dialogs take it as their owner.
 */
namespace Garrolor.NotificationCenter.Config.Core.Interfaces;

public interface IShellWindow
{
}
