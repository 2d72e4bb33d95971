using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Tutorial scene. A tap on the "beat" collider marks the tutorial as seen, so the menu and the
/// shop go straight to play from then on, and starts play.
/// </summary>
public class tutGS : MonoBehaviour
{
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray.origin, ray.direction, out hit))
            {
                if (hit.collider != null && hit.collider.tag == "beat")
                {
                    ObscuredPrefs.SetInt("firstTime", 1);
                    ObscuredPrefs.Save();
                    SceneManager.LoadScene("play");
                }
            }
        }
    }
}
