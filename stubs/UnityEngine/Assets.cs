// Stand-in for Unity's asset and rendering/audio types: TextAsset, AudioClip, Texture/Texture2D, Sprite, Shader, Material
// (blank placeholders carrying their name), and the engine components the game touches: Camera, Renderer, Animator,
// AudioSource, ParticleSystem, 3D Collider/BoxCollider, Rigidbody. Nothing is drawn or heard; state is kept.
using System;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public TextAsset() { }
		public string text { get { return Encoding.UTF8.GetString(StripBom(data)); } }
		public byte[] bytes { get { return data; } }
		static byte[] StripBom(byte[] d)
		{
			if (d.Length >= 3 && d[0] == 0xEF && d[1] == 0xBB && d[2] == 0xBF) { byte[] r = new byte[d.Length - 3]; Array.Copy(d, 3, r, 0, r.Length); return r; }
			return d;
		}
		public override string ToString() { return text; }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip reports one second in this stub, whereas Unity gives the clip's real length
		/// in seconds.
		/// </summary>
		public float length { get { return 1f; } }
	}

	public class Texture : Object
	{
		public int width = 64, height = 64;
		public TextureWrapMode wrapMode { get; set; }
	}
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite s = new Sprite();
			s.texture = texture; s.rect = rect; s.pivot = pivot;
			s.name = texture != null ? texture.name : "";
			return s;
		}
	}

	public class Shader : Object { }

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
	}

	public class Mesh : Object { }

	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public bool orthographic = true;
		public float orthographicSize = 1f;
	}

	// Bounds come from whoever draws (e.g. a sprite stand-in sets them); by default a unit square around the object.
	public class Renderer : Component
	{
		[SerializeField] bool isEnabled = true;
		[SerializeField] internal Vector3 localSize = Vector3.one;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public int sortingOrder { get; set; }
		public Bounds bounds
		{
			get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x * localSize.x), Mathf.Abs(s.y * localSize.y), Mathf.Abs(s.z * localSize.z))); }
		}
	}
	public class MeshRenderer : Renderer { }

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public string currentState { get; private set; }
		public void Play(string stateName) { currentState = stateName; }
	}

	// Plays nothing; keeps clip/volume/loop, and counts a clip as playing for its length (or until stopped, if looping).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		float startedAt = -1f;
		bool paused;
		public bool isPlaying
		{
			get { return !paused && startedAt >= 0f && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); }
		}
		/// <summary>
		/// The setter ignores its value in this stub, whereas Unity moves the playback position to
		/// the given second.
		/// </summary>
		public float time { get { return startedAt < 0f ? 0f : Time.unscaledTime - startedAt; } set { } }
		public void Play() { startedAt = Time.unscaledTime; paused = false; }
		public void Pause() { paused = true; }
		public void Stop() { startedAt = -1f; paused = false; }
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		public bool loop = true;
	}

	public class Collider : Component
	{
		[SerializeField] bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger;
	}
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic;
		public void AddExplosionForce(float force, Vector3 position, float radius)
		{
			Vector3 d = transform.position - position;
			float m = d.magnitude;
			if (m > radius) return;
			velocity += (m > 1E-05f ? d / m : Vector3.up) * force * (1f - m / radius) / mass * Time.fixedDeltaTime;
		}
	}
}
