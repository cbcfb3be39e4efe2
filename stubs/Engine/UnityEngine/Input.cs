// Stand-in for UnityEngine.Input, Screen, GUI, Touch, the script attributes and the enums the scripts use (Unity engine):
// a 960x640 screen touched by the fingers a test lists for the frames it wants (touches; none set: no touch; the scene's
// reset clears them); the mouse stands where a test puts it (mousePosition), its button goes down only in the frame a
// test sets (clickFrame), is held from then on until the frame a test sets it up (upFrame; none set: held in the down
// frame only); and a GUI that draws nothing.
using System;

namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition = Vector3.zero;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static int clickFrame = -1, upFrame = -1;
		public static bool GetMouseButton(int button) { return button == 0 && clickFrame >= 0 && Time.frameCount >= clickFrame && (Time.frameCount < upFrame || Time.frameCount == clickFrame); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Time.frameCount == clickFrame; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Time.frameCount == upFrame; }
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public enum KeyCode { None = 0, A = 97, S = 115, RightArrow = 275 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
}
