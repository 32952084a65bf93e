/*
 * Teleports the enemy among this object's child points. Start gathers the children, subscribes to
 * every Collectable and runs two loops: MyUpdate ports the enemy near a far-off player, and
 * Persecution ports it to a random child only if MyUpdate made no move since its last check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class sayonaPort : MonoBehaviour 
{
	public List<GameObject> Children;
	public Transform player;
	public Transform enemy;
	bool ported;
	public bool stopped;

	[Range(0,1)]
	public float sayonaPointProb = .3f;
	public float sayonaDistance = 20;
	public float speedVariation = .8f;
	public float timerUpdate = 3;
	public float timerVariation = .5f;
	public float persecutionTimer = 10;

	public void StopMoving(bool stop) { stopped = stop; }

	void Start () 
	{
		Collectable[] collectables = FindObjectsOfType<Collectable>();

		foreach(Collectable collectable in collectables)
		{
			collectable.onCollected += UpdateCollected;
		}

		foreach(Transform child in transform)
		{
			Children.Add(child.gameObject);
		}
		StartCoroutine(MyUpdate());
		StartCoroutine(Persecution());
	}

	IEnumerator MyUpdate()
	{
		while(true)
		{
			yield return new WaitForSeconds(timerUpdate);
			if(stopped)
			{
        yield return null;
				continue;
			}
			foreach(GameObject child in Children)
			{

				if(!child.activeSelf) 
					continue;
			// Needs the enemy farther than sayonaDistance and the point between a quarter and
			// three quarters of it from the player: with 20 that is 5 to 15 units. A later
			// matching point overrides an earlier one.
			if(Vector3.Distance(player.position,enemy.position) > sayonaDistance && child != null && Vector2.Distance((Vector2)player.position, (Vector2)child.transform.position) > sayonaDistance * .25f && Vector2.Distance((Vector2)player.position, (Vector2)child.transform.position) < sayonaDistance *.75f)
			{
				enemy.position = child.transform.position;
				ported = true;
			}}
		}
	}
	IEnumerator Persecution()
	{
		while(true)
		{
			// With timerUpdate 3 and persecutionTimer 10 this waits 30 seconds; timerUpdate is
			// read on each pass, so collections shorten later waits.
			yield return new WaitForSeconds(timerUpdate* persecutionTimer);
			if(stopped)
      {
        yield return null;
				continue;
      }
			if(!ported)
			{
				enemy.position = Children[Random.Range(0,Children.Count)].transform.position;
			}
			ported = false;
		}
	}

	void UpdateCollected()
	{
		enemy.GetComponent<FollowBehaviours>().listOfBehaviours[0].maxSpeed += speedVariation;
		foreach(GameObject child in Children)
		{
			if(!child.activeSelf)
				child.SetActive(Random.value < sayonaPointProb);
		}
		// With 3 and 0.5, one collection makes the next MyUpdate wait 2.5 seconds.
		timerUpdate -= timerVariation;
	}
}
