/*
 * Searches and walks WinForms TreeNode hierarchies. Each lookup has TreeView and TreeNode
 * overloads that pass their Nodes collection to a single collection-based worker. The recursive
 * walks go depth-first in collection order. Type tests compare exact runtime types, so subclasses
 * of the requested type never match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DrareNo
{
    public class TreesToolkit
    {
        public static TreeNode FindTreeNodeByText(TreeView parent, string text, bool recursive)
        {
            return FindTreeNodeByText(parent.Nodes, text, recursive);
        }
        public static TreeNode FindTreeNodeByText(TreeNode parent, string text, bool recursive)
        {
            return FindTreeNodeByText(parent.Nodes, text, recursive);
        }
        /// <summary>
        /// With recursive set, a node's descendants are searched before the node itself, so when a
        /// node and its child both carry the text, the child is returned. Without it only the given
        /// level is checked. Text comparison is case-sensitive and ordinal; null means no match.
        /// </summary>
        public static TreeNode FindTreeNodeByText(TreeNodeCollection nodes, string text, bool recursive)
        {
            foreach (TreeNode node in nodes)
            {
                if (recursive)
                {
                    TreeNode result = FindTreeNodeByText(node, text, recursive);
                    if (result != null)
                        return result;
                }
                if (node.Text == text)
                {
                    return node;
                }
            }
            return null;
        }

        public static TreeNode FindTreeNodeByName(TreeView parent, string name, bool recursive)
        {
            return FindTreeNodeByName(parent.Nodes, name, recursive);
        }
        public static TreeNode FindTreeNodeByName(TreeNode parent, string name, bool recursive)
        {
            return FindTreeNodeByName(parent.Nodes, name, recursive);
        }
        /// <summary>
        /// Same search order as the text search, matched on TreeNode.Name instead,
        /// case-sensitively.
        /// </summary>
        public static TreeNode FindTreeNodeByName(TreeNodeCollection nodes, string name, bool recursive)
        {
            foreach (TreeNode node in nodes)
            {
                if (recursive)
                {
                    TreeNode result = FindTreeNodeByName(node, name, recursive);
                    if (result != null)
                        return result;
                }
                if (node.Name == name)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Climbs from node through Parent links until the root. It returns true when node itself
        /// is the ancestor, so a node counts as its own ancestor. Argument order: the starting node
        /// first, the candidate ancestor second.
        /// </summary>
        public static bool TreeNodeIsAncestorOf(TreeNode node, TreeNode ancestor)
        {
            while (node != null)
            {
                if (node == ancestor)
                {
                    return true;
                }
                node = node.Parent;
            }

            return false;
        }

        /// <summary>
        /// The node's own type is tested first, then any descendant at any depth.
        /// </summary>
        public static bool IsOrHasChildOfType(TreeNode node, Type t)
        {
            if (node.GetType() == t)
            {
                return true;
            }
            else
            {
                return HasChildOfType(node, t);
            }
        }

        /// <summary>
        /// Searches all descendants, not just direct children, and stops at the first exact type
        /// match.
        /// </summary>
        public static bool HasChildOfType(TreeNode node, Type t)
        {
            foreach (TreeNode child in node.Nodes)
            {
                if (child.GetType() == t)
                {
                    return true;
                }
                if (HasChildOfType(child, t))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns every descendant in pre-order, with each node listed before its own children;
        /// the parent itself is not included.
        /// </summary>
        public static List<TreeNode> FindChildren(TreeNode parent)
        {
            List<TreeNode> list = new List<TreeNode>();
            FindChildren(parent, list);
            return list;
        }

        private static void FindChildren(TreeNode parent, List<TreeNode> list)
        {
            foreach (TreeNode node in parent.Nodes)
            {
                list.Add(node);
                FindChildren(node, list);
            }
        }

        /// <summary>
        /// Unlike FindChildren, the result can include the parent itself, which comes first,
        /// followed by matching descendants in pre-order.
        /// </summary>
        public static List<TreeNode> FindTreeNodesOfType(TreeNode parent, Type t)
        {
            List<TreeNode> list = new List<TreeNode>();
            // don't forget the parent itself
            if (parent.GetType() == t)
            {
                list.Add(parent);
            }
            FindTreeNodesOfType(parent, t, list);
            return list;
        }

        private static void FindTreeNodesOfType(TreeNode parent, Type t, List<TreeNode> list)
        {
            foreach (TreeNode node in parent.Nodes)
            {
                if (node.GetType() == t)
                {
                    list.Add(node);
                }
                FindTreeNodesOfType(node, t, list);
            }
        }

        /// <summary>
        /// Reverse expanding of the tree up to the given node
        /// </summary>
        /// <param name="tn">node to select and reverse expand to</param>
        /// <param name="select">True if also select</param>
        public static void ReverseExpand(System.Windows.Forms.TreeNode tn, bool select)
        {
            if (select)
            {
                // Selecting needs the node to belong to a TreeView; tn.TreeView is null otherwise.
                tn.TreeView.SelectedNode = tn;
            }
            // Expansion starts at the parent, so the node itself keeps its state while every
            // ancestor up to the root is expanded.
            tn = tn.Parent;
            while (tn != null)
            {
                tn.Expand();
                tn = tn.Parent;
            }
        }
    }
}
