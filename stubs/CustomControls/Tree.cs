// Stand-in for the outside CustomControls.Tree node class, which 055 Assistant uses for its
// directory and speed-dial trees. Written from 055's calls: a TreeNode that adds children in
// alphabetical order of their text.
using System;
using System.Windows.Forms;

namespace CustomControls.Tree
{
    public class Tree : TreeNode
    {
        public Tree()
        {
        }

        public Tree(string text) : base(text)
        {
        }

        /// <summary>Adds a new node with this text at its sorted place and returns it.</summary>
        public Tree AddSortedTreeNode(string text)
        {
            return AddSortedTreeNode(new Tree(text));
        }

        /// <summary>Inserts the node before the first child whose text sorts after it.</summary>
        public Tree AddSortedTreeNode(Tree node)
        {
            int i = 0;
            while (i < Nodes.Count && string.Compare(Nodes[i].Text, node.Text, StringComparison.CurrentCultureIgnoreCase) <= 0)
                i++;
            Nodes.Insert(i, node);
            return node;
        }
    }
}
