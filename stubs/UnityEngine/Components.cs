// Stand-in for Unity's built-in components and assets: camera, renderer and material, colliders, audio,
// textures and sprites, and the UI's Image, Text and CanvasGroup. Drawing and sound are the renderer's
// and the device's part; these keep the values set on them.
using System;
using System.Collections.Generic;
using StbImageSharp;

namespace UnityEngine
{
	public class Camera : Component
	{
		public Color backgroundColor { get; set; }
	}

	public class Material : Object
	{
		Dictionary<string, Texture2D> m_textures = new Dictionary<string, Texture2D>();

		public Color color { get; set; }

		public void SetTexture(string name, Texture2D value)
		{
			m_textures[name] = value;
		}

		public Texture2D GetTexture(string name)
		{
			return m_textures.TryGetValue(name, out Texture2D value) ? value : null;
		}
	}

	public class Renderer : Component
	{
		public Material material { get; set; } = new Material();
	}

	public abstract class Collider : Component
	{
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public override Bounds bounds
		{
			// Rotation is ignored here, unlike Unity, whose bounds are the world box around the
			// rotated and scaled collider.
			get { return new Bounds(transform.position + center, size); }
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public float pitch { get; set; } = 1f;

		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1f;
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public bool LoadImage(byte[] data)
		{
			try
			{
				// Only the width and height are taken from the image and no pixels are kept,
				// unlike Unity, which loads them into the texture.
				ImageResult image = ImageResult.FromMemory(data);
				width = image.Width;
				height = image.Height;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot };
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Material material { get; set; } = new Material();
		public Sprite sprite { get; set; }
	}

	public class Text : Component
	{
		public string text { get; set; }
	}
}
