/*
 * Stand-in for the two calls the configurator takes from the DVR server's shared tool library,
 * which cannot be had here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Ralsavel.ServerShared.Tools
{
    public static class TreeViewTools
    {
        /// <summary>
        /// The nodes that match, in their order.
        /// </summary>
        public static List<TreeNode> FilterNodes(IEnumerable<TreeNode> nodes, Func<TreeNode, bool> predicate)
        {
            return nodes.Where(predicate).ToList();
        }
    }

    public static class StringTools
    {
        public static bool Contains(string text, string part, StringComparison comparison)
        {
            return text.IndexOf(part, comparison) >= 0;
        }
    }
}
