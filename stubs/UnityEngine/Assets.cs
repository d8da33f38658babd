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
		public float length { get { return 1f; } }
		public int samples { get { return 44100; } }
		public int frequency { get { return 44100; } }
	}

	public class Texture : Object
	{
		public int width = 64, height = 64;
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void Apply() { }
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
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
		public void SetColor(string property, Color c) { color = c; }
		public Color GetColor(string property) { return color; }
		public void SetTexture(string property, Texture t) { mainTexture = t; }
		public void SetFloat(string property, float f) { }
	}

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public bool orthographic = true;
		public float orthographicSize = 1f;
		public float fieldOfView = 60f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main { get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go != null ? go.GetComponent<Camera>() : null; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// Orthographic mapping: the camera shows orthographicSize world units above and below its position.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = transform.InverseTransformPoint(p);
			float units = Screen.height / (2f * orthographicSize);
			return new Vector3(Screen.width * 0.5f + d.x * units, Screen.height * 0.5f + d.y * units, d.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float units = Screen.height / (2f * orthographicSize);
			return transform.TransformPoint(new Vector3((p.x - Screen.width * 0.5f) / units, (p.y - Screen.height * 0.5f) / units, p.z));
		}
		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
	}

	// Bounds come from whoever draws (e.g. a sprite stand-in sets them); by default a unit square around the object.
	public class Renderer : Component
	{
		[SerializeField] bool isEnabled = true;
		[SerializeField] internal Vector3 localSize = Vector3.one;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Material material { get; set; }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] sharedMaterials { get { return material != null ? new Material[] { material } : new Material[0]; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }
		public bool isVisible { get { return isEnabled && gameObject.activeInHierarchy; } }
		public Bounds bounds
		{
			get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x * localSize.x), Mathf.Abs(s.y * localSize.y), Mathf.Abs(s.z * localSize.z))); }
		}
		public void SetLocalSize(Vector3 size) { localSize = size; }
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { public Mesh mesh; public Mesh sharedMesh; }

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public string currentState { get; private set; }
		public void Play(string stateName) { currentState = stateName; }
		public void Play(string stateName, int layer) { currentState = stateName; }
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
		public void SetFloat(string name, float value) { }
		public void SetInteger(string name, int value) { }
	}

	// Plays nothing; keeps clip/volume/loop, and counts a clip as playing for its length (or until stopped, if looping).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f, pitch = 1f;
		public bool mute, playOnAwake = true;
		float startedAt = -1f;
		bool paused;
		public bool isPlaying
		{
			get { return !paused && startedAt >= 0f && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); }
		}
		public float time { get { return startedAt < 0f ? 0f : Time.unscaledTime - startedAt; } set { } }
		public void Play() { startedAt = Time.unscaledTime; paused = false; }
		public void Play(ulong delay) { Play(); }
		public void Pause() { paused = true; }
		public void Stop() { startedAt = -1f; paused = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		public float startSpeed = 1f;
		public Color startColor = Color.white;
		public bool loop = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Clear() { }
	}

	public class Collider : Component
	{
		[SerializeField] bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic, useGravity = true;
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime; }
		public void AddExplosionForce(float force, Vector3 position, float radius)
		{
			Vector3 d = transform.position - position;
			float m = d.magnitude;
			if (m > radius) return;
			velocity += (m > 1E-05f ? d / m : Vector3.up) * force * (1f - m / radius) / mass * Time.fixedDeltaTime;
		}
	}
}
