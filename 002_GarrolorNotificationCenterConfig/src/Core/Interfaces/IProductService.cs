/*
 * Shared product store. Products is the bindable ObservableCollection, GetAll returns a product
 * collection, and SaveAll saves them.
 */
using System.Collections.ObjectModel;

using Garrolor.NotificationCenter.Config.Core.Model.Base;

using WaiMvvmToolkit.Attributes;

namespace Garrolor.NotificationCenter.Config.Core.Interfaces;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface IProductService
{
	ObservableCollection<NotifyProduct> GetAll();

	ObservableCollection<NotifyProduct> Products { get; set; }

	void SaveAll();
}
