/*
 * Walks trees of IFilterable nodes recursively through their Children. One helper sets every
 * node's IsWithinFilter flag, one collects the nodes that match a predicate, and one marks nodes
 * whose text contains a search string together with all their ancestors. Null trees and null child
 * lists are treated as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garrolor.NotificationCenter.Config.Core.Interfaces;

namespace Garrolor.NotificationCenter.Config.Core.Utils
{
    public static class TreeFilterHelper
    {
        public static void SetIsWithinFilterForAll(IEnumerable<IFilterable> i_Tree, bool i_State)
        {
            if (i_Tree == null)
            {
                return;
            }
            foreach (IFilterable filterable in i_Tree)
            {
                filterable.IsWithinFilter = i_State;
                SetIsWithinFilterForAll(filterable.Children, i_State);
            }
        }

        public static void Find(List<IFilterable> i_Found, IEnumerable<IFilterable> i_Tree, Func<IFilterable, bool> i_Comp )
        {
            if (i_Tree != null)
            {
                foreach (IFilterable filterable in i_Tree)
                {
                    if (i_Comp(filterable))
                    {
                        i_Found.Add(filterable);
                    }
                    // Traversal is pre-order, so a node is added before its descendants. Matches
                    // are appended to the caller's list, which is never cleared here.
                    Find(i_Found, filterable.Children, i_Comp);
                }
            }
        }

        public static bool FilterByString(IEnumerable<IFilterable> i_Tree, string i_SearchString)
        {
            var retval = false;

            if (i_Tree == null)
            {
                return retval;
            }

            foreach (var filterable in i_Tree)
            {
                // The node text is lower-cased here but the search string is not, so a search
                // string containing an upper-case letter never matches.
                if (filterable.Header.ToLowerInvariant().Contains(i_SearchString))
                {
                    retval = filterable.IsWithinFilter = true;
                }

                if (filterable.Description != null &&
                    filterable.Description.ToLowerInvariant().Contains(i_SearchString))
                {
                    retval = filterable.IsWithinFilter = true;
                }

                if (filterable.Children != null)
                {
                    if (filterable.Children.Any())
                    {
                        // The non-short-circuit |= always searches the children, and a matching
                        // descendant marks this node too. Flags are only ever set to true, so a
                        // node left true by an earlier search still counts. Calling
                        // SetIsWithinFilterForAll(tree, false) beforehand gives a fresh result.
                        retval |= filterable.IsWithinFilter |=
                            FilterByString(filterable.Children, i_SearchString);
                    }
                }
            }

            return retval;
        }
    }
}
