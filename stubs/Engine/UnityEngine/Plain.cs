// Stand-in for Unity's rendering, animation, audio, physics, asset and Android types (Unity engine): plain data
// holders. A value set is read back; nothing is drawn, played or simulated, Android calls do nothing. Physics finds no hit,
// except that a ray (Raycast, RaycastAll of a Ray) hits the collider a test says is under the touch (Physics.touched).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f, orthographicSize = 5f;
		public int pixelHeight { get { return Screen.height; } }
		public int GetScreenWidth() { return Screen.width; }
		public int GetScreenHeight() { return Screen.height; }
		public static Camera mainCamera { get { return main; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject g in EngineHost.objects)
				{
					Camera c = g.destroyed || !g.inScene || g.tag != "MainCamera" || !g.activeInHierarchy ? null : g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		// A plain orthographic mapping: the screen height spans 2 * orthographicSize world units around the camera.
		float Unit { get { return orthographicSize * 2f / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// Rotation, fieldOfView and the orthographic flag are ignored here, unlike Unity,
			// which maps through the camera's full projection and orientation.
			return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / Unit + Screen.width / 2f, (p.y - c.y) / Unit + Screen.height / 2f, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.rotation * Vector3.forward); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		Material[] mats;
		/// <summary>
		/// The first read makes a blank Material, unlike Unity, which gives a copy of the
		/// renderer's shared material.
		/// </summary>
		public Material material { get { if (mat == null) mat = new Material(); return mat; } set { mat = value; } }
		public Material[] materials { get { if (mats == null) mats = new Material[] { material }; return mats; } }
	}

	public sealed class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }
		public void SetVertexCount(int count) { }
		public void SetWidth(float start, float end) { }
	}

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = new Vector2(1, 1);
		internal Material() { }
		public float GetFloat(string propertyName) { float v; floats.TryGetValue(propertyName, out v); return v; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		/// <summary>
		/// The colour is dropped, unlike Unity, which sets it on the material.
		/// </summary>
		public void SetColor(string propertyName, Color color) { }
		/// <summary>
		/// Only _MainTex is stored, unlike Unity, which keeps an offset for any texture property.
		/// </summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) { if (propertyName == "_MainTex") mainTextureOffset = offset; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public sealed class Mesh : Object { }

	public sealed class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, int> ints = new Dictionary<string, int>();
		public RuntimeAnimatorController runtimeAnimatorController;
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public void ForceStateNormalizedTime(float normalizedTime) { }
	}

	public struct AnimatorStateInfo
	{
		/// <summary>
		/// Always false here, unlike Unity, which compares the name with the current state.
		/// </summary>
		public bool IsName(string name) { return false; }
	}

	public class RuntimeAnimatorController : Object { }

	public sealed class Animation : Behaviour
	{
		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		/// <summary>
		/// Stays false even after Play, unlike Unity, where it is true while the clip plays.
		/// </summary>
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public sealed class AudioClip : Object { }

	// A text asset (a level's XML in a bundle): ToString gives its text, as Unity's does.
	public sealed class TextAsset : Object
	{
		public string text;
		public override string ToString() { return text; }
	}

	public sealed class ParticleSystem : Component
	{
		public bool loop;
		public float startSize = 1f;
		public bool isPlaying { get { return false; } }
		public bool IsAlive() { return false; }
		public void Play() { }
		public void Stop() { }
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// Rotation is left out, unlike Unity, whose bounds enclose the rotated box.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class Collision
	{
		public Transform transform;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static Collider touched;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit { collider = touched }; return touched != null; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return touched == null ? new RaycastHit[0] : new[] { new RaycastHit { collider = touched } }; }
	}

	public sealed class AssetBundle : Object
	{
		// No bundle file is read: an asset is there only when registered as the resource "AssetBundle/<name>", else null.
		public Object Load(string name) { return Resources.Load("AssetBundle/" + name); }
		public Object Load(string name, Type type) { return Resources.Load("AssetBundle/" + name, type); }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public static class Caching
	{
		public static bool IsVersionCached(string url, int version) { return false; }
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public void CallStatic(string methodName, params object[] args) { }
		public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
