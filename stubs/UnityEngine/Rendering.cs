// Stand-in for the Unity engine: sprites, textures, renderers, the camera and canvas parts; nothing is drawn.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public sealed class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}
		/// <summary>There is no screen to read from; the texture stays blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public sealed class Sprite : Object
	{
		public Rect rect { get; internal set; } = new Rect(0f, 0f, 100f, 100f);
		public Texture2D texture { get; internal set; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	/// <summary>An orthographic camera (size 5) at the middle of the 720x1280 screen.</summary>
	public sealed class Camera : Behaviour
	{
		internal static Camera mainCamera;
		public float orthographicSize = 5f;
		public bool orthographic = true;

		public static Camera main
		{
			get
			{
				if (!mainCamera) mainCamera = Object.FindObjectOfType<Camera>() ?? new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
				return mainCamera;
			}
		}

		float UnitPixels { get { return Screen.height / (2f * orthographicSize); } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / UnitPixels, c.y + (p.y - Screen.height / 2f) / UnitPixels, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) * UnitPixels + Screen.width / 2f, (p.y - c.y) * UnitPixels + Screen.height / 2f, p.z - c.z);
		}
	}

	/// <summary>The legacy particle emitter: its emit switch and a count of particles emitted (none are simulated).</summary>
	public sealed class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
		public int particleCount { get; private set; }
		public void Emit(int count) { particleCount += count; }
		public void ClearParticles() { particleCount = 0; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}

	public sealed class CanvasRenderer : Component
	{
		Color color = Color.white;
		public void SetAlpha(float a) { color.a = a; }
		public float GetAlpha() { return color.a; }
		public void SetColor(Color c) { color = c; }
		public Color GetColor() { return color; }
	}
}
