// Stand-in for the ProBuilder mesh-building asset: pb_ShapeGenerator.CubeGenerator makes a
// GameObject with a pb_Object holding a real cube (24 vertices, 4 per face), its shared indices
// (the vertices at one position) and its vertex colours. Nothing is rendered.
using System.Collections.Generic;
using UnityEngine;

namespace ProBuilder2.Common
{
    /// <summary>
    /// SetVertices sets every colour to white and groups vertex indices by exact position, in order
    /// of first appearance, so a cube's 24 vertices fall into 8 shared groups of 3; colors and
    /// SetColors copy the array both ways.
    /// </summary>
    public class pb_IntArray
    {
        public int[] array;

        public pb_IntArray(int[] array)
        {
            this.array = array;
        }
    }

    public class pb_Object : MonoBehaviour
    {
        private pb_IntArray[] m_sharedIndices = new pb_IntArray[0];
        private Color[] m_colors = new Color[0];

        public pb_IntArray[] sharedIndices
        {
            get { return m_sharedIndices; }
        }

        /// <summary>A copy of the vertex colours.</summary>
        public Color[] colors
        {
            get { return (Color[])m_colors.Clone(); }
        }

        public void SetColors(Color[] colors)
        {
            m_colors = (Color[])colors.Clone();
        }

        /// <summary>
        /// Empty here, while ProBuilder's Refresh rebuilds the mesh's normals, UVs and colours.
        /// </summary>
        public void Refresh()
        {
        }

        internal void SetVertices(Vector3[] vertices)
        {
            m_colors = new Color[vertices.Length];
            for (int i = 0; i < m_colors.Length; i++)
            {
                m_colors[i] = Color.white;
            }
            List<Vector3> positions = new List<Vector3>();
            List<List<int>> groups = new List<List<int>>();
            for (int i = 0; i < vertices.Length; i++)
            {
                int group = positions.FindIndex(p => p == vertices[i]);
                if (group < 0)
                {
                    positions.Add(vertices[i]);
                    groups.Add(new List<int>());
                    group = groups.Count - 1;
                }
                groups[group].Add(i);
            }
            m_sharedIndices = new pb_IntArray[groups.Count];
            for (int i = 0; i < groups.Count; i++)
            {
                m_sharedIndices[i] = new pb_IntArray(groups[i].ToArray());
            }
        }
    }

    public static class pb_ShapeGenerator
    {
        // Each face as its four corners, in units of half the size.
        private static readonly int[][] s_faces = new int[][]
        {
            new int[] { -1, -1, 1, 1, -1, 1, 1, 1, 1, -1, 1, 1 },
            new int[] { 1, -1, -1, -1, -1, -1, -1, 1, -1, 1, 1, -1 },
            new int[] { 1, -1, 1, 1, -1, -1, 1, 1, -1, 1, 1, 1 },
            new int[] { -1, -1, -1, -1, -1, 1, -1, 1, 1, -1, 1, -1 },
            new int[] { -1, 1, 1, 1, 1, 1, 1, 1, -1, -1, 1, -1 },
            new int[] { -1, -1, -1, 1, -1, -1, 1, -1, 1, -1, -1, 1 }
        };

        public static pb_Object CubeGenerator(Vector3 size)
        {
            Vector3 half = size * 0.5f;
            Vector3[] vertices = new Vector3[24];
            for (int face = 0; face < 6; face++)
            {
                for (int corner = 0; corner < 4; corner++)
                {
                    int[] c = s_faces[face];
                    vertices[face * 4 + corner] = new Vector3(c[corner * 3] * half.x, c[corner * 3 + 1] * half.y, c[corner * 3 + 2] * half.z);
                }
            }
            GameObject go = new GameObject("Cube");
            pb_Object pb = go.AddComponent<pb_Object>();
            pb.SetVertices(vertices);
            return pb;
        }
    }
}
