/*
 * Searchable tree node: its text is in Header and Description, its outcome in IsWithinFilter, and
 * nested nodes in Children.
 */
using System.Collections.Generic;

namespace Garrolor.NotificationCenter.Config.Core.Interfaces;

public interface IFilterable
{
	string Header { get; set; }
	string Description { get; set; }

	bool IsWithinFilter { get; set; }

	IEnumerable<IFilterable> Children { get; }
}
