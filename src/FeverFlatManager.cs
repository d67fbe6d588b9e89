using UnityEngine;

/// <summary>
/// The fever platform: the runner is moved to feverPosTrans, and its collectibles are laid out again
/// ahead of that position each time.
/// </summary>
[System.Serializable]
public class FeverFlatManager : MonoBehaviour
{
	public Transform feverPosTrans;
	public CollectFeverObj[] collectFeverObjArr;
	private Vector3[] offsetArr;
	
	public virtual void Awake()
	{
		offsetArr = new Vector3[collectFeverObjArr.Length];
		for(int i = 0; i < collectFeverObjArr.Length; i++)
			offsetArr[i] = collectFeverObjArr[i].transform.position - feverPosTrans.position;
	}
	
	public virtual void Reset()
	{
		for(int i = 0; i < collectFeverObjArr.Length; i++)
		{
			collectFeverObjArr[i].gameObject.SetActive(false);
			collectFeverObjArr[i].transform.position = feverPosTrans.position + offsetArr[i];
			collectFeverObjArr[i].gameObject.SetActive(true);
		}
	}
}
