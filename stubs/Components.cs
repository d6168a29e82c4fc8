// Stand-in for the Unity engine: camera, materials as property bags, renderers, texts, 2D box
// colliders and bodies, and silent audio. Nothing is drawn or heard; the state is what counts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;

		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }

		public Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (viewport.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (viewport.y - 0.5f) * 2 * orthographicSize, p.z + viewport.z);
		}
	}

	public class Material : Object
	{
		internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(string name) { this.name = name; }
		public Material(Material source) : this(source.name) { properties = new Dictionary<string, object>(source.properties); }

		public Color color { get { return properties.TryGetValue("_Color", out object c) ? (Color)c : Color.white; } set { properties["_Color"] = value; } }
		/// <summary>
		/// True only after a Set call for that name, whereas in Unity it reports whether the shader
		/// declares the property.
		/// </summary>
		public bool HasProperty(string property) { return properties.ContainsKey(property); }
		public void SetFloat(string property, float value) { properties[property] = value; }
		public float GetFloat(string property) { return properties.TryGetValue(property, out object v) ? (float)v : 0f; }
		public void SetTexture(string property, Texture2D value) { properties[property] = value; }
		public Texture2D GetTexture(string property) { return properties.TryGetValue(property, out object v) ? (Texture2D)v : null; }
		public void SetVector(string property, Vector4 value) { properties[property] = value; }
	}

	public class Renderer : Component
	{
		Material shared;
		[NonSerialized] bool ownsMaterial;

		public Material sharedMaterial { get { return shared; } set { shared = value; ownsMaterial = false; } }

		/// <summary>This renderer's own copy of the shared material, made on first access.</summary>
		public Material material
		{
			get
			{
				if (!ownsMaterial && shared != null) { shared = new Material(shared); ownsMaterial = true; }
				return shared;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public enum TextureFormat { ARGB32 }
	public enum TextureWrapMode { Repeat }

	public class Texture2D : Object
	{
		readonly int width;
		readonly Color[] pixels;
		public TextureWrapMode wrapMode;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		/// <summary>
		/// Coordinates outside the texture are not wrapped or clamped by wrapMode as they are in
		/// Unity. They index the array directly.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void Apply() { }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class Animator : Behaviour
	{
		int state;
		public void Play(int stateNameHash) { state = stateNameHash; }
		/// <summary>
		/// This hash differs from Unity's, so its values match only other hashes made by this stub.
		/// </summary>
		public static int StringToHash(string name) { return name.Aggregate(17, (h, c) => h * 31 + c); }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public abstract Bounds bounds { get; }

		internal bool Body()
		{
			for (Transform t = transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody2D>()) return true;
			return false;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector3 size = Vector3.one;
		public Vector3 offset;

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 center = transform.position + Vector3.Scale(offset, scale);
				Vector3 half = new Vector3(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2, 0);
				return new Bounds { min = center - half, max = center + half };
			}
		}
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1f;
		public Vector3 velocity;
		public float angularVelocity;
		public float rotation;

		/// <summary>
		/// Adds the torque straight to angularVelocity, without the inertia and time step that
		/// Unity applies.
		/// </summary>
		public void AddTorque(float torque) { angularVelocity += torque; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		internal AudioClip lastOneShot;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
