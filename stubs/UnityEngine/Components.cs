// The engine's stand-in (UnityEngine): camera, renderers, text, sound and colliders. Rendering and
// sound are plain holders of what is set; the audio clock and the colliders' volumes are real.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor = Color.black;
		public float nearClipPlane = 0.3f;
		public Matrix4x4 projectionMatrix = Matrix4x4.Scale(Vector3.one);

		// The camera of the active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				GameObject holder = Engine.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy && o.camera != null);
				return holder == null ? null : holder.camera;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public Material sharedMaterial { get { return material; } set { material = value; } }

		// A unit box at the object's position and scale.
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[2];
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Behaviour
	{
		public float time;
		public float volume = 1;
		public float pitch = 1;
		public bool mute;
		internal bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Pause() { playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
	}
}
