// Stand-in for the Unity engine (not Unity's code): UI, text, renderers, particles, sound and video.
// Nothing is drawn, heard or decoded; each keeps the state that a screen would show.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true after Play here, while Unity stops a non-looping system when its
        /// duration ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Stays playing until Pause, while in Unity a non-looping clip stops by itself at its end.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : MonoBehaviour
    {
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip,
        Url
    }

    public enum VideoAudioOutputMode
    {
        None,
        AudioSource
    }

    public enum VideoAspectRatio
    {
        NoScaling,
        FitInside
    }

    public class VideoClip : Object
    {
    }

    /// <summary>
    /// Fetches and decodes nothing: Prepare completes at once with a blank texture, and a played
    /// video ends at the next frame.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
        public bool playOnAwake = true;
        public VideoSource source;
        public string url;
        public VideoAudioOutputMode audioOutputMode;
        public VideoAspectRatio aspectRatio;
        public VideoClip clip;
        int playedFrame = -1;

        public bool isPrepared { get; private set; }
        public Texture texture { get; private set; }

        public bool isPlaying
        {
            get { return playedFrame == Time.frameCount; }
        }

        public double time
        {
            // Always 0, unlike Unity, which reports the playback position.
            get { return 0; }
        }

        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
        }

        public void Prepare()
        {
            isPrepared = true;
            texture = new Texture { name = "VideoFrame" };
        }

        public void Play()
        {
            playedFrame = Time.frameCount;
        }
    }
}
