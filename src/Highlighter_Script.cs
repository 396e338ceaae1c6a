/*
 * Bobs the "visual" child: its y is 3·|sin(3t)|, bouncing between 0 and 3 units about once a
 * second.
 */
using UnityEngine;

public class Highlighter_Script : MonoBehaviour 
{
	private Transform visualTransform;
	private float lerpTime;
	
	void Start () 
	{
		lerpTime = 0f;
		visualTransform = transform.Find("visual");
	}
	
	void Update () 
	{
		lerpTime += Time.deltaTime;
		
		visualTransform.localPosition = new Vector3(visualTransform.localPosition.x, 3f*Mathf.Abs(Mathf.Sin(lerpTime*3f)), visualTransform.localPosition.z);
	}
}
