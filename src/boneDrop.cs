using UnityEngine;

/// <summary>
/// Sits on boneBox. DropBone, sent when the grade falls below F, lets the bone (the box's first
/// child, a Rigidbody) fall again from the box.
/// </summary>
public class boneDrop : MonoBehaviour
{
    void DropBone()
    {
        Transform bone = transform.GetChild(0);
        bone.localPosition = Vector3.zero;
        bone.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bone.gameObject.SetActive(true);
    }
}
