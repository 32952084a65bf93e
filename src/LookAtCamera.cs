/*
 * Turns this object to face the same way as the main camera and scales its first child by its
 * camera distance over 8, so at 16 units the scale is 2.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	GameObject mainCamera;
	RectTransform text;
	// Use this for initialization
	void Start () {
		this.text = transform.GetChild(0).GetComponent<RectTransform>();
		mainCamera = Camera.main.gameObject;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.LookAt(transform.position + mainCamera.transform.forward,mainCamera.transform.up);
		Debug.DrawLine(mainCamera.transform.position,transform.position);
		text.localScale = Vector3.one*(transform.position - mainCamera.transform.position).magnitude/8;
	}
}
