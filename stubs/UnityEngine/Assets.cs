// Stands in for the Unity engine's asset types: sprites, clips, textures, animator controllers, asset bundles.
using System;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, DXT1 = 10 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        internal byte[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * (textureFormat == TextureFormat.RGB24 ? 3 : 4)];
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class ImageConversion
    {
        /// <summary>
        /// Returns a copy of the raw pixel buffer, which ReadPixels never fills, where Unity's
        /// EncodeToJPG returns JPEG-encoded bytes.
        /// </summary>
        public static byte[] EncodeToJPG(this Texture2D tex) => (byte[])tex.pixels.Clone();
    }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite();
    }

    public class AudioClip : Object { }

    public class RuntimeAnimatorController : Object { }

    public class AssetBundle : Object
    {
        public Object LoadAsset(string name, Type type) => null;
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
