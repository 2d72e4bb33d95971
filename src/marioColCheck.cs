/*
 * Sends Down to GameState when the object named player starts touching this collider and Up when
 * it stops, driving the pose swap in those methods.
 */
using UnityEngine;

public class marioColCheck : MonoBehaviour {

    public GameObject GameState;

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.name == "player")
        {
            GameState.gameObject.SendMessage("Down");
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.name == "player")
        {
            GameState.gameObject.SendMessage("Up");
        }
    }
}
