using UnityEngine;

/// <summary>
/// Sits on noadFade inside the no-ad popup. StartFade fades its sprite in while the popup is open,
/// and StopFade clears it.
/// </summary>
public class popupFade : MonoBehaviour
{
    float alpha;
    bool fading;

    void StartFade()
    {
        alpha = 0;
        fading = true;
    }

    void StopFade()
    {
        fading = false;
        alpha = 0;
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
    }

    void Update()
    {
        if (fading && alpha < 1)
        {
            // Fully shown half a second after the popup opens.
            alpha += Time.deltaTime * 2;
            if (alpha > 1) alpha = 1;
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
        }
    }
}
