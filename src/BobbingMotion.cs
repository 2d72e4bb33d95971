using UnityEngine;

public class BobbingMotion : MonoBehaviour
{
	Vector3 maxP;
	Vector3 minP;
	public float speed = 0.1f;
	float up = 0.3f;
	// Use this for initialization
	void Start ()
	{
		maxP = transform.position;
		maxP.y += 0.05f;
		minP  =	transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The direction flips only after passing a bound, so the object bobs between its spawn
		// height and 0.05 above it.
		if (transform.position.y > maxP.y) {
			up = -0.3f;
		} else if(transform.position.y < minP.y){
			up = 0.3f;
		}
		transform.Translate (0, speed * Time.deltaTime * up, 0);
	}
}
