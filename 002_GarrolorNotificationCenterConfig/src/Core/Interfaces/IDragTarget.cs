/*
 * Lets an item flag whether it is a compatible target during a drag.
 */
namespace Garrolor.NotificationCenter.Config.Core.Interfaces;

public interface IDragTarget
{
	bool IsACompatibleDragTarget { get; set; }
}
