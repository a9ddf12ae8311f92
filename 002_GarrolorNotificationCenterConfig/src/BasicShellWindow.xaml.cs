/*
 * The main window of the default (basic) mode: ShellWindowBase hosting the basic view.
 */
namespace Garrolor.NotificationCenter.Config
{
  public partial class BasicShellWindow : ShellWindowBase
  {
  }
}
