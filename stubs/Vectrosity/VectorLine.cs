// Stand-in for the Vectrosity line-drawing asset: a VectorLine keeps its name, points, colours,
// material and draw transform, and makes a GameObject of its name, holding a VectorObject3D that
// points back at the line, as the asset does. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType
    {
        Continuous = 0
    }

    /// <summary>The component on a line's GameObject that holds the line.</summary>
    public class VectorObject3D : MonoBehaviour
    {
        public VectorLine vectorLine { get; internal set; }
    }

    public class VectorLine
    {
        private readonly GameObject m_gameObject;
        private List<Vector3> m_points3;
        private List<Color32> m_colors = new List<Color32>();
        private bool m_active = true;

        public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType)
        {
            this.name = name;
            m_points3 = points;
            m_gameObject = new GameObject(name);
            m_gameObject.AddComponent<VectorObject3D>().vectorLine = this;
        }

        public string name { get; }

        public Material material { get; set; }

        public Transform drawTransform { get; set; }

        public bool continuousTexture { get; set; }

        public int drawStart { get; set; }

        public List<Vector3> points3
        {
            get { return m_points3; }
        }

        /// <summary>One colour per segment.</summary>
        public List<Color32> colors
        {
            get { return m_colors; }
        }

        public bool active
        {
            get { return m_active; }
            set
            {
                m_active = value;
                if (m_gameObject != null)
                {
                    m_gameObject.SetActive(value);
                }
            }
        }

        public void Resize(int newCount)
        {
            while (m_points3.Count < newCount)
            {
                m_points3.Add(Vector3.zero);
            }
            if (m_points3.Count > newCount)
            {
                m_points3.RemoveRange(newCount, m_points3.Count - newCount);
            }
        }

        public void SetColor(Color32 color)
        {
            m_colors.Clear();
            for (int i = 0; i < Mathf.Max(0, m_points3.Count - 1); i++)
            {
                m_colors.Add(color);
            }
        }

        public void SetColors(List<Color32> lineColors)
        {
            m_colors = new List<Color32>(lineColors);
        }

        public void Draw3D()
        {
        }
    }
}
