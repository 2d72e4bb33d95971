using UnityEngine;

/// <summary>
/// Moves the object back and forth along x between its start position and 0.05 units to the right.
/// </summary>
public class PingPongMover : MonoBehaviour {


    Vector3 startP;
    Vector3 endP;
    public float speed = 0.1f;
    /// <summary>
    /// Direction times magnitude. The sign flips when either bound is passed, so the object can
    /// overshoot slightly for one frame.
    /// </summary>
    float up = 0.3f;


    void Start () {
        startP = transform.position;
        startP.x += 0.05f;
        endP = transform.position;
    }
	

	void Update ()
    {
		if(transform.position.x > startP.x)
        {
            up = -0.3f;
        }
        else if(transform.position.x < endP.x)
        {
            up = 0.3f;
        }
        transform.Translate(speed * Time.deltaTime * up, 0, 0);
    }
}
