/*
 * At start, bakes each skinned mesh under this object into a static mesh with a matching renderer
 * and collider, then removes the skinned renderer.
 */
using UnityEngine;

public class BakeSkinedMesh : MonoBehaviour {

	void Start () {
		foreach(var skin in GetComponentsInChildren<SkinnedMeshRenderer>()) {
			var mesh = new Mesh();
			skin.BakeMesh(mesh);
			var go = skin.transform.gameObject;

			go.AddComponent<MeshFilter>().mesh = mesh;
			go.AddComponent<MeshRenderer>().material = skin.material;
			go.AddComponent<MeshCollider>();
			skin.transform.localScale = Vector3.one;

			Destroy(skin);
		}
	}
}
