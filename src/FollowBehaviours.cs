/*
 * Steers Rigidbody2D objects toward or away from a target by adding a small velocity change each
 * physics step, with the kind of motion set per FollowBehave entry. FixedUpdate applies every
 * listed behaviour to this object, and other scripts call the static Behave overloads directly.
 * Ambush and FleeAmbush predict where a moving target will be and pass that point to Follow or
 * Flee.
 */
using UnityEngine;

public class FollowBehaviours : MonoBehaviour 
{
	public GameObject target;

    [SerializeField]
    public FollowBehave[] listOfBehaviours;
	void FixedUpdate()
	{
		for(int i = 0; i < listOfBehaviours.Length; i++)
        {
			Behave(gameObject, target, listOfBehaviours[i]);
        }
	}
    public static void Behave(GameObject ia, GameObject target, FollowBehave followBehave)
    {
        // This overload handles all four kinds, because the predicting kinds need the target's
        // Rigidbody2D.
        switch (followBehave._followType)
        {
            case FollowType.follow:
						Follow(ia, target.transform.position, followBehave);
                break;
            case FollowType.flee:
						Flee(ia, target.transform.position, followBehave);
                break;
            case FollowType.ambush:
                Ambush(ia, target, followBehave);
                break;
            case FollowType.flee_ambush:
                FleeAmbush(ia, target, followBehave);
                break;
            default:
                break;
        }
    }
	
	public static void Behave(GameObject ia, Vector3 target, FollowBehave followBehave)
    {
        // With only a point there is no velocity to predict from, so ambush kinds fall to default
        // and do nothing.
        switch (followBehave._followType)
        {
            case FollowType.follow:
						Follow(ia, target, followBehave);
                break;
            case FollowType.flee:
						Flee(ia, target, followBehave);
                break;
            default:
                break;
        }
    }

	public static void Follow(GameObject ia, Vector3 target, FollowBehave followBehave)
	{
		Vector3 dir = target - ia.transform.position;
		// Vector3.Normalize returns a zero vector for a near-zero length, so an object already at
		// the target gets no push.
		Vector3 localDir = Vector3.Normalize(dir);
		float speed = followBehave.maxSpeed;

		if (followBehave.useInvertedTreshold)
		{
			// The inverted threshold slows with distance beyond it: maxSpeed 4, threshold 2 and
			// distance 8 give speed 1.
			if (followBehave.useDistanceTreshold && dir.magnitude > followBehave.distanceTreshold) { speed = (followBehave.maxSpeed * followBehave.distanceTreshold) / dir.magnitude; }
		}
		else
		{
			// The normal threshold slows near the target: maxSpeed 4, threshold 2 and distance 1
			// give speed 2, easing to 0 at the target.
			if (followBehave.useDistanceTreshold && dir.magnitude < followBehave.distanceTreshold) { speed = (followBehave.maxSpeed * dir.magnitude) / followBehave.distanceTreshold; }
		}

		// The change is added to the current velocity, so it acts as an acceleration; nothing here
		// caps the resulting speed.
		ia.GetComponent<Rigidbody2D>().velocity += ((Vector2)localDir * speed * Time.fixedDeltaTime);
	}

	public static void Flee(GameObject ia, Vector3 target, FollowBehave followBehave)
	{
        Vector3 dir = target - ia.transform.position;
		Vector3 localDir = Vector3.Normalize(dir);
		float speed = followBehave.maxSpeed;

		if (followBehave.useInvertedTreshold)
		{
			if (followBehave.useDistanceTreshold && dir.magnitude > followBehave.distanceTreshold) { speed = (followBehave.maxSpeed * followBehave.distanceTreshold) / dir.magnitude; }
		}
		else
		{
			if (followBehave.useDistanceTreshold && dir.magnitude < followBehave.distanceTreshold) { speed = (followBehave.maxSpeed * dir.magnitude) / followBehave.distanceTreshold; }
		}

		ia.GetComponent<Rigidbody2D>().velocity -= ((Vector2)localDir * speed * Time.fixedDeltaTime);
    }

	public static void Ambush(GameObject ia, GameObject target, FollowBehave followBehave)
	{
		float magnitud = (target.transform.position - ia.transform.position).magnitude;

		// Time is distance over maxSpeed: 10 units at maxSpeed 5 gives 2, so a target moving at
		// (1,0) is aimed at 3 units ahead.
		float time = magnitud / followBehave.maxSpeed;

		Vector3 predictedMoveVector = target.GetComponent<Rigidbody2D>().velocity * (1 + time);

		Vector3 predictedTarget = (target.transform.position + predictedMoveVector);

		Follow(ia, predictedTarget, followBehave);
	}

	public static void FleeAmbush(GameObject ia, GameObject target, FollowBehave followBehave)
	{
		float magnitud = (target.transform.position - ia.transform.position).magnitude ;

		float time = magnitud / followBehave.maxSpeed;

		Vector3 predictedMoveVector = target.GetComponent<Rigidbody2D>().velocity * (1 +  time);

		// Flees from the point the target is predicted to reach, as Ambush follows it.
		Vector3 predictedTarget = (target.transform.position + predictedMoveVector);

		Flee(ia, predictedTarget, followBehave);
	}
}
