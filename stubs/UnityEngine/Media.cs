// Stand-in for Unity's media and rendering types (Camera, ParticleSystem, AudioSource, renderers,
// Mesh, Material, Sprite). No renderer, no sound: they keep the state the game's scripts set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first active, enabled camera tagged MainCamera.</summary>
		public static Camera main =>
			GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * p.z;
			return new Vector3((p.x / (f * Screen.width / Screen.height) + 1) / 2 * Screen.width, (p.y / f + 1) / 2 * Screen.height, p.z);
		}
	}

	public class ParticleSystem : Component
	{
		float shapeAngle, shapeRadius;

		public struct ShapeModule
		{
			internal ParticleSystem system;
			public float angle { get => system.shapeAngle; set => system.shapeAngle = value; }
			public float radius { get => system.shapeRadius; set => system.shapeRadius = value; }
		}

		public ShapeModule shape => new ShapeModule { system = this };

		/// <summary>Particles emitted so far; nothing simulates them away.</summary>
		public int particleCount { get; private set; }

		public void Emit(int count) => particleCount += count;
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Material : Object { }
	public class Sprite : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		[NonSerialized] readonly Dictionary<int, float> weights = new Dictionary<int, float>();

		public float GetBlendShapeWeight(int index) => weights.TryGetValue(index, out float w) ? w : 0;
		public void SetBlendShapeWeight(int index, float value) => weights[index] = value;

		/// <summary>Copies the mesh as it stands: no bones deform it here.</summary>
		public void BakeMesh(Mesh mesh)
		{
			mesh.vertices = (Vector3[])sharedMesh.vertices.Clone();
			mesh.triangles = (int[])sharedMesh.triangles.Clone();
		}
	}
}
