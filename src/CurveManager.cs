/*
 * Bends every listed material with shader curvature values, using a random left or right bend at
 * start and a reset to flat on quit so the material assets keep no leftover curvature.
 */
using UnityEngine;

[System.Serializable]
public class CurveManager : MonoBehaviour
{
	public Material[] curvedMaterialsArr;
	
	[System.NonSerialized]
	public static float curveH;

	public virtual void Awake(){
		RandomCurve();
	}
    
	public virtual void OnApplicationQuit(){
		CurveMaterials(0.0f, 0.0f);
	}
	
	public virtual void RandomCurve()
	{
		// Only the sign is random, and the magnitude stays 0.002.
		if (Random.Range(0,2) == 0)
			curveH = -1 * 0.002f;
		else
			curveH = 0.002f;
			
		CurveMaterials(curveH, 0.002f);
	}
	
	public virtual void CurveMaterials(float curveH, float curveV)
	{
		foreach(var mat in curvedMaterialsArr)
		{
			mat.SetFloat("_CurvatureH", curveH);
			mat.SetFloat("_CurvatureV", curveV);
		}
	}
}
