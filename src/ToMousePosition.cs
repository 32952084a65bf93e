/*
 * Moves the player toward the point under a held mouse button, applying the follow behaviours each
 * physics step. Clicking an object tagged interactuable instead sets interacting and sends it an
 * interact message; nothing in this class clears interacting again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToMousePosition : MonoBehaviour 
{
	public bool interacting;
	[SerializeField]
	FollowBehave[] _behaves;
	Vector3 _target;
	bool _goToTarget;

	[SerializeField]
	LayerMask _raycastMask = -1;

	void Update()
	{

		// Clicks and touches on UI are ignored so panel buttons do not also move the player.
		if (EventSystem.current.IsPointerOverGameObject() || EventSystem.current.IsPointerOverGameObject(0))
			return;

		if (Input.GetMouseButton(0) && !interacting)
		{
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// A 3D raycast, so only 3D colliders in _raycastMask can be hit.
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, _raycastMask))
			{
				if(hit.transform.tag == "interactuable"){
					interacting = true;
					hit.transform.gameObject.SendMessage("interact");
				}
				else{
					_target = hit.point;
					// The target keeps the player's own z, so movement stays in its plane.
					_target.z = transform.position.z;
					_goToTarget = true;					
				}
			}
		}
	}
	void FixedUpdate()
	{
		if (_goToTarget)
		{
			for (int i = 0; i < _behaves.Length; i++)
			{
				FollowBehaviours.Behave(gameObject, _target, _behaves[i]);
			}
		}
	}
	void OnDisable()
	{
		_goToTarget = false;
		_target = transform.position;
	}
}
