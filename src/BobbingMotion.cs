using UnityEngine;

public class BobbingMotion : MonoBehaviour
{
	Vector3 startP;
	Vector3 endP;
	public float speed = 0.1f;
	float up = 0.3f;
	// Use this for initialization
	void Start ()
	{
		startP = transform.position;
		startP.y += 0.05f;
		endP  =	transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The direction flips only after passing a bound, so the object bobs between its spawn
		// height and 0.05 above it.
		if (transform.position.y > startP.y) {
			up = -0.3f;
		} else if(transform.position.y < endP.y){
			up = 0.3f;
		}
		transform.Translate (0, speed * Time.deltaTime * up, 0);
	}
}
