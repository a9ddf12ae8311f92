/*
 * Design-time view model that starts with the devices tree panel shown.
 */
namespace Garrolor.NotificationCenter.Config.Screens.MainView.Design
{
	public class DesignMainViewModel : MainViewModel
	{
		public DesignMainViewModel() {
			RightPanelView = RightPanelScreen.DevicesTree;
		}
	}
}
