/*
 * Empty MonoBehaviour; attaching it adds no fields or behaviour.
 */
using UnityEngine;



public class EditorTool : MonoBehaviour
{


}
