/*
 * Node in a tree of named ranges, each given by Start and Length, with children in SubNode;
 * NodeType is fixed at construction and defaults to Unknown.
 */
using System.Collections.Generic;

namespace NorreBex.Edid.Ext
{
    public class EdidNode
    {
        public EnumNodeType NodeType { get; }
        public string Name { get; set; } = "None";
        public int Start { get; set; }
        public int Length { get; set; }
        public List<EdidNode> SubNode { get; set; } = new List<EdidNode>();

        public EdidNode(string name, int start, int length, EnumNodeType nodeType = EnumNodeType.Unknown)
        {
            NodeType = nodeType;

            Name = name;
            Start = start;
            Length = length;
            // Replaces the list the initializer already made, so each node starts with its own
            // empty child list.
            SubNode = new List<EdidNode>();
        }
    }
}
