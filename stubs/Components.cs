// Stand-in for the Unity engine: transform, camera, screen, mouse input, audio, terrain and the
// UI's event system. The host sets what the device, the UI or the terrain would report.
namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }
        public Vector3 right { get { return rotation * new Vector3(1f, 0f, 0f); } }
        /// <summary>
        /// This stub always returns world up; Unity's Transform.up turns with the rotation.
        /// </summary>
        public Vector3 up { get { return Vector3.up; } }

        /// <summary>
        /// Keeps only the yaw and drops the x and z angles, unlike Unity, which rotates about all
        /// three axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = Quaternion.Euler(0f, rotation.eulerAngles.y + yAngle, 0f);
        }

        /// <summary>
        /// Undoes only the yaw, unlike Unity, which applies the full inverse rotation.
        /// </summary>
        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Euler(0f, -rotation.eulerAngles.y, 0f) * direction;
        }
    }

    /// <summary>A top-down orthographic view: rays go straight down.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in Scene.Objects)
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (gameObject.activeSelf && gameObject.tag == "MainCamera" && camera != null)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        private float WorldPerPixel { get { return orthographicSize / (Screen.height / 2f); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 ground = transform.position;
            ground.y = 0f;
            Vector3 point = ground
                + transform.right * ((position.x - Screen.width / 2f) * WorldPerPixel)
                + transform.forward * ((position.y - Screen.height / 2f) * WorldPerPixel);
            point.y = transform.position.y;
            return new Ray(point, new Vector3(0f, -1f, 0f));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(
                Screen.width / 2f + Vector3.Dot(offset, transform.right) / WorldPerPixel,
                Screen.height / 2f + Vector3.Dot(offset, transform.forward) / WorldPerPixel,
                -offset.y);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are settable here so the host can pick the screen size; Unity's Screen.width and
        /// height are read-only.
        /// </summary>
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
    }

    /// <summary>Mouse input; the host presses, moves and releases the button between steps.</summary>
    public static class Input
    {
        private static bool s_held;
        private static bool s_pressedThisFrame;

        /// <summary>
        /// Settable by the host; in Unity mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static void SetMouseButton(bool held)
        {
            s_pressedThisFrame = held && !s_held;
            s_held = held;
        }

        /// <summary>
        /// Only button 0 is modelled, so other buttons always read false; Unity reports buttons 1
        /// and 2 too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_pressedThisFrame; }
        public static bool GetMouseButton(int button) { return button == 0 && s_held; }

        internal static void EndFrame()
        {
            s_pressedThisFrame = false;
        }

        internal static void Reset()
        {
            s_held = false;
            s_pressedThisFrame = false;
            mousePosition = Vector3.zero;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Plays nothing; Play only marks the source as playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain { get; internal set; }
        public TerrainData terrainData { get; set; }

        private void Awake()
        {
            activeTerrain = this;
        }
    }

    /// <summary>The splat map, indexed [y, x, layer] as in Unity.</summary>
    public class TerrainData : Object
    {
        private float[,,] m_alphamaps = new float[0, 0, 0];

        public Vector3 size { get; set; }
        public int alphamapWidth { get { return m_alphamaps.GetLength(1); } }
        public int alphamapHeight { get { return m_alphamaps.GetLength(0); } }
        public int alphamapLayers { get { return m_alphamaps.GetLength(2); } }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            float[,,] map = new float[height, width, alphamapLayers];
            Copy(m_alphamaps, y, x, map, 0, 0);
            return map;
        }

        /// <summary>Paints the map from (x, y); the first call sets the map's size and layers.</summary>
        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            if (m_alphamaps.Length == 0)
            {
                m_alphamaps = new float[y + map.GetLength(0), x + map.GetLength(1), map.GetLength(2)];
            }
            Copy(map, 0, 0, m_alphamaps, y, x);
        }

        /// <summary>Copies the part of source that fills the smaller of the two maps from each offset.</summary>
        private static void Copy(float[,,] source, int sourceY, int sourceX, float[,,] target, int targetY, int targetX)
        {
            for (int i = 0; sourceY + i < source.GetLength(0) && targetY + i < target.GetLength(0); i++)
            {
                for (int j = 0; sourceX + j < source.GetLength(1) && targetX + j < target.GetLength(1); j++)
                {
                    for (int k = 0; k < source.GetLength(2); k++)
                    {
                        target[targetY + i, targetX + j, k] = source[sourceY + i, sourceX + j, k];
                    }
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>Set by the host while the pointer is over a UI element.</summary>
        public bool pointerOverUI { get; set; }

        public bool IsPointerOverGameObject()
        {
            return pointerOverUI;
        }

        private void Awake()
        {
            current = this;
        }
    }
}
