/*
 * Declares attributes that mark graph fields with a start node, node joints, one-way links and
 * node menu paths. It also declares a ScriptableObject base class for nodes, which stores each
 * node's rectangle in the editor window. The attributes only carry data.
 */
namespace NodeInspector {
    using UnityEngine;
    using System;

    // Graph/Canvas Attribute
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class GraphAttribute : Attribute {
        public string StartNode;

        /// <summary>
        /// With no argument, the start node name is String.Empty.
        /// </summary>
        public GraphAttribute() : this(String.Empty) { }
        public GraphAttribute(string StartNode) {
            this.StartNode = StartNode;
        }
    }

    // Node Attributes
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class JointAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class OneWayAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Class)]
    public class NodeMenuItemAttribute : Attribute {
        public string MenuPath;
        public NodeMenuItemAttribute(string menuPath) { MenuPath = menuPath; }
    }

    public class ScriptableObjectNode : ScriptableObject {
		/// <summary>
		/// Hidden from the inspector, yet still serialized with the asset, since HideInInspector
		/// does not stop serialization.
		/// </summary>
		[HideInInspector] public Rect EditorWindowRect;
		public ScriptableObjectNode() {}
	}
}
