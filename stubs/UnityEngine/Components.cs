// Stands in for the Unity engine's built-in components: Animator, AudioSource, Camera, Canvas, Light, renderers, ParticleSystem. They keep their state and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) => triggers.Add(name);
        /// <summary>
        /// The value is discarded, so nothing can read it back; Unity's Animator stores the
        /// parameter.
        /// </summary>
        public void SetInteger(string name, int value) { }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop is called; in Unity it turns false by itself when a
        /// non-looping clip reaches its end.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Returns any Camera that FindObjectOfType finds, whatever its tag; Unity's Camera.main
        /// looks only for an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType(typeof(Camera)) as Camera;

        public bool orthographic { get; set; }
        public RenderTexture targetTexture { get; set; }

        public void Render() { }

        public Vector3 ScreenToViewportPoint(Vector3 position) =>
            new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public Gradient colorGradient { get; set; } = new Gradient();
    }

    public class ParticleSystemRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public sealed class ParticleSystem : Component
    {
        MinMaxGradient startColor = new MinMaxGradient(Color.white, Color.white);
        MinMaxGradient lifetimeColor = new MinMaxGradient(Color.white, Color.white);

        public MainModule main => new MainModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public void Play() => Play(true);
        public void Play(bool withChildren) { }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal ColorOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxGradient color { get => ps.lifetimeColor; set => ps.lifetimeColor = value; }
        }

        public struct MinMaxGradient
        {
            public Color colorMin;
            public Color colorMax;
            public Gradient gradient;

            public MinMaxGradient(Color min, Color max) { colorMin = min; colorMax = max; gradient = null; }
            public MinMaxGradient(Gradient gradient) { colorMin = Color.white; colorMax = Color.white; this.gradient = gradient; }

            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }
    }
}
