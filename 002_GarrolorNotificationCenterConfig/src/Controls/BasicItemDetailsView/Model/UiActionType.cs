/*
 * The three kinds of action the details view distinguishes: default, normal or custom.
 */
namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Model;

public enum UiActionType
{
	Default,
	Normal,
	Custom
}
