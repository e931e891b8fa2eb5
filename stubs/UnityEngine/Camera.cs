// Stand-in for the Unity engine (not rebuilt): orthographic camera, screen and in-memory textures.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720 here; Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;

        static Camera cached;
        static bool IsMain(Camera c) => c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera";
        public static Camera main
        {
            get
            {
                if (IsMain(cached)) return cached;
                cached = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (IsMain(c)) { cached = c; break; }
                return cached;
            }
        }

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// <summary>
        /// Assumes an orthographic camera looking along z with no rotation; Unity maps points
        /// through the camera's full projection and view, rotation included.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3((w.x - c.x) / k + Screen.width / 2f, (w.y - c.y) / k + Screen.height / 2f, w.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v) =>
            ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));

        // Nothing is drawn: a camera with a target texture clears it to its background colour.
        internal static void Render()
        {
            foreach (Camera c in Object.FindObjectsOfType<Camera>())
                if (c.enabled && c.targetTexture != null && c.gameObject.activeInHierarchy)
                    Array.Fill(c.targetTexture.pixels, c.backgroundColor);
        }
    }

    public class Texture : Object
    {
        internal Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }
        internal Texture(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) : base(width, height) { }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { }
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
        public void Apply() { }
        // Copies a block of RenderTexture.active into this texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture src = RenderTexture.active;
            // Unity reads from the screen when no RenderTexture is active; this stub logs an error
            // and copies nothing.
            if (src == null) { Debug.LogError("ReadPixels: no active RenderTexture"); return; }
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int rx = sx + x, ry = sy + y, tx = destX + x, ty = destY + y;
                    if (rx >= 0 && ry >= 0 && rx < src.width && ry < src.height && tx < width && ty < height && tx >= 0 && ty >= 0)
                        pixels[ty * width + tx] = src.pixels[ry * src.width + rx];
                }
        }
    }
}
