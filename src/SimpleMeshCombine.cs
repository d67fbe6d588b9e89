/*
 * Stores inspector settings for a mesh combine: source objects, resulting object, mesh name and
 * option flags, with no behavior here.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Simple Mesh Combine")]
public class SimpleMeshCombine : MonoBehaviour {
    public GameObject[] combinedGameOjects;
    public GameObject combined;
    public string meshName = "Combined_Meshes";
    public bool _advanced = true;
    public bool _savedPrefab = false;
    public bool _generateLightmapUV = false;
}
