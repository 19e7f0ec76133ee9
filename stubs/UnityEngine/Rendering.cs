// Stand-in for the Unity engine: sprites, textures, renderers, the camera and canvas parts; nothing is drawn.
namespace UnityEngine
{
	public enum TextureFormat { RGB24 }

	public sealed class Texture2D : Object
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
		/// <summary>There is no screen to read from; the texture stays blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public sealed class Sprite : Object
	{
		public Rect rect { get; } = new Rect(0f, 0f, 100f, 100f);
	}

	public class Renderer : Component { }

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>An orthographic camera (size 5) at the middle of the 720x1280 screen.</summary>
	public sealed class Camera : Behaviour
	{
		internal static Camera mainCamera;
		const float OrthographicSize = 5f;

		public static Camera main
		{
			get
			{
				if (!mainCamera) mainCamera = Object.FindObjectOfType<Camera>() ?? new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
				return mainCamera;
			}
		}

		float UnitPixels { get { return Screen.height / (2f * OrthographicSize); } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / UnitPixels, c.y + (p.y - Screen.height / 2f) / UnitPixels, c.z + p.z);
		}
	}

	/// <summary>The legacy particle emitter: its emit switch; no particles are simulated.</summary>
	public sealed class ParticleEmitter : Component
	{
		public bool emit = true;
		public void Emit(int count) { }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	public sealed class CanvasRenderer : Component
	{
		public void SetAlpha(float a) { }
	}
}
