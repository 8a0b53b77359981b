using UnityEngine;

public class RemoveCollidableMesh : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject[] platforms = GameObject.FindGameObjectsWithTag("Collidable");
		
		foreach (GameObject platform in platforms) {
			// Every Collidable-tagged object needs a MeshFilter; mesh clears a per-object copy,
			// not the shared asset.
			Mesh m = platform.GetComponent<MeshFilter>().mesh;
			
    		m.Clear();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
