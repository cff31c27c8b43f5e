// Stand-in for Unity's mesh effects and VertexHelper (engine stand-in): vertices are collected, never drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>The vertices and triangles a graphic hands its mesh effects.</summary>
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public void Clear()
        {
            m_Vertices.Clear();
            m_Indices.Clear();
        }

        /// <summary>Adds the four corners in order and the two triangles 0-1-2 and 2-3-0.</summary>
        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = m_Vertices.Count;
            m_Vertices.AddRange(verts);
            m_Indices.AddRange(new[] { start, start + 1, start + 2, start + 2, start + 3, start });
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        /// <summary>Called by the graphic when it builds its mesh; nothing builds one here.</summary>
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);

        /// <summary>Unity adds a shifted copy of the vertices; nothing is drawn here.</summary>
        public override void ModifyMesh(VertexHelper vh) { }
    }

    public class Outline : Shadow { }
}
