// Stand-in for the Unity engine's rendering: renderers, materials, textures, the movie texture,
// lights, cameras and canvases. Nothing is drawn; what would be shown is kept as state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    /// <summary>A movie that plays for its duration (seconds of unscaled time) with its sound.</summary>
    public sealed class MovieTexture : Texture
    {
        private readonly float m_duration;
        private readonly AudioClip m_audioClip;
        private bool m_playing;
        private float m_startTime;

        public MovieTexture(string name, float duration, AudioClip audioClip)
        {
            this.name = name;
            m_duration = duration;
            m_audioClip = audioClip;
        }

        public AudioClip audioClip
        {
            get { return m_audioClip; }
        }

        public bool isPlaying
        {
            get { return m_playing && Time.unscaledTime - m_startTime < m_duration; }
        }

        public void Play()
        {
            m_playing = true;
            m_startTime = Time.unscaledTime;
        }

        public void Stop()
        {
            m_playing = false;
        }
    }

    public class Material : Object
    {
        private Texture m_mainTexture;

        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            m_mainTexture = source.m_mainTexture;
        }

        public Color color
        {
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return m_mainTexture; }
            set { m_mainTexture = value; }
        }

        /// <summary>
        /// SetColor stores nothing, so neither it nor the color setter leaves a value that can be
        /// read back. Unity's Material keeps the color as a shader property.
        /// </summary>
        public void SetColor(string propertyName, Color color)
        {
        }
    }

    public class Renderer : Component
    {
        private bool m_enabled = true;
        private Material m_sharedMaterial;
        private bool m_instanced;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_sharedMaterial; }
            set
            {
                m_sharedMaterial = value;
                m_instanced = false;
            }
        }

        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!m_instanced && m_sharedMaterial != null)
                {
                    m_sharedMaterial = new Material(m_sharedMaterial);
                    m_sharedMaterial.name += " (Instance)";
                    m_instanced = true;
                }
                return m_sharedMaterial;
            }
            set
            {
                m_sharedMaterial = value;
                m_instanced = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private List<Vector3> m_positions = new List<Vector3>();

        public int positionCount
        {
            get { return m_positions.Count; }
        }

        public void SetVertexCount(int count)
        {
            while (m_positions.Count < count)
            {
                m_positions.Add(Vector3.zero);
            }
            if (m_positions.Count > count)
            {
                m_positions.RemoveRange(count, m_positions.Count - count);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_positions[index];
        }
    }

    public sealed class Light : Behaviour
    {
        private Color m_color = Color.white;

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }
    }

    public sealed class Camera : Behaviour
    {
        private float m_fieldOfView = 60f;

        public float fieldOfView
        {
            get { return m_fieldOfView; }
            set { m_fieldOfView = value; }
        }

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object found in World.FindObjects(typeof(Camera)))
                {
                    Camera camera = (Camera)found;
                    if (camera.enabled && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera
        {
            // The camera is dropped here and there is no getter. Unity's Canvas keeps the camera
            // it is given and returns it.
            set { }
        }
    }
}
