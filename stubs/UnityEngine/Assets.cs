// Stand-ins for Unity's Sprite (a named blank placeholder), Mesh, AudioClip and AudioSource, Gizmos and
// Canvas. Nothing is drawn or heard: they keep the state the game sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Keeps the lines drawn, so a caller can see what the editor would show.
    /// </summary>
    public static class Gizmos
    {
        public static readonly List<(Vector3 from, Vector3 to)> DrawnLines = new List<(Vector3 from, Vector3 to)>();

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            DrawnLines.Add((from, to));
        }
    }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases()
        {
        }
    }
}
