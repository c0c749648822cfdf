// Stand-in for the Unity engine, which does not run here: the built-in components the scripts use.
// There is no physics simulation and no renderer: bodies keep what they are given, and the player
// reports collisions and shows the scene as text.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    /// <summary>Its position is its transform's; it moves only when it is moved.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float rotation;
        public RigidbodyConstraints2D constraints;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        /// <summary>One physics step of the force on a mass of 1.</summary>
        public void AddForce(Vector2 force) => velocity += force * Engine.step;
    }

    /// <summary>What one collider hit: the other object and its body.</summary>
    public class Collision2D
    {
        public readonly GameObject gameObject;
        public readonly Rigidbody2D rigidbody;

        public Collision2D(GameObject other)
        {
            gameObject = other;
            rigidbody = other.GetComponent<Rigidbody2D>();
        }
    }

    public class AudioSource : Component
    {
        /// <summary>The sources played, in order, for the player to show; it empties the list.</summary>
        public static readonly List<AudioSource> played = new List<AudioSource>();

        public void Play() => played.Add(this);
    }

    public class Canvas : Component
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public int sortingOrder;
    }

    /// <summary>Orthographic, 5 world units from its centre to the top of its viewport rect.</summary>
    public class Camera : Component
    {
        const float halfHeight = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float PixelsPerUnit => rect.height * Screen.height / (2f * halfHeight);

        Vector2 Centre => new Vector2(Screen.width * (rect.x + rect.width / 2f), Screen.height * (rect.y + rect.height / 2f));

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + (Vector3)(((Vector2)position - Centre) / PixelsPerUnit);

        public Vector3 WorldToScreenPoint(Vector3 position) => (Vector2)(position - transform.position) * PixelsPerUnit + Centre;
    }

    public class Texture : Object
    {
        public readonly int width;
        public readonly int height;
        internal readonly Color[] pixels;

        internal Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>Coordinates past an edge read the edge.</summary>
        internal Color Pixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }

        public Color GetPixel(int x, int y) => Pixel(x, y);

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        /// <summary>Copies the rect of the active render texture to this texture at destX, destY.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, RenderTexture.active.Pixel((int)source.x + x, (int)source.y + y));
        }

        /// <summary>Would upload the pixels to a graphics card; GetPixel reads them already.</summary>
        public void Apply()
        {
        }
    }

    public enum RenderTextureFormat
    {
        Default
    }

    public enum RenderTextureReadWrite
    {
        Linear
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        RenderTexture(int width, int height) : base(width, height)
        {
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite) => new RenderTexture(width, height);

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public static class Graphics
    {
        /// <summary>Copies the source's pixels onto the destination, scaled to its size.</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            for (int y = 0; y < dest.height; y++)
                for (int x = 0; x < dest.width; x++)
                    dest.pixels[y * dest.width + x] = source.Pixel(x * source.width / dest.width, y * source.height / dest.height);
        }
    }

    public static class GUI
    {
        /// <summary>True on every frame that the mouse button is held inside the rect.</summary>
        public static bool RepeatButton(Rect position, Texture image) => Input.mouseButtonHeld && position.Contains(Event.current.mousePosition);
    }

    public class Event
    {
        public static Event current => new Event();

        /// <summary>The pointer, with y counted from the top of the screen.</summary>
        public Vector2 mousePosition => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
    }
}
