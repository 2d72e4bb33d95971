/*
 * Moves the object back and forth along x between its start position and 0.05 units to the right,
 * flipping direction only after it passes a bound.
 */
using UnityEngine;

public class PingPongMover : MonoBehaviour {


    Vector3 maxP;
    Vector3 minP;
    public float speed = 0.1f;
    float direction = 0.3f;


    void Start () {
        maxP = transform.position;
        maxP.x += 0.05f;
        minP = transform.position;
    }
	

	void Update ()
    {
		if(transform.position.x > maxP.x)
        {
            direction = -0.3f;
        }
        else if(transform.position.x < minP.x)
        {
            direction = 0.3f;
        }
        transform.Translate(speed * Time.deltaTime * direction, 0, 0);
    }
}
