/*
 * Reports the running application's Version and its PlatformType, an enum nested in
 * ApplicationService.
 */
using System;

using Garrolor.NotificationCenter.Config.Core.Service;

namespace Garrolor.NotificationCenter.Config.Core.Interfaces;

public interface IApplicationService
{
	Version Version { get; }
	ApplicationService.PlatformType Platform { get; }
}
