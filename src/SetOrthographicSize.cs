/*
 * Every frame, even in edit mode, sets the camera's orthographic size to five times the parent's
 * local z scale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetOrthographicSize : MonoBehaviour
{
    void Update()
    {
        if (GetComponent<Camera>() && transform.parent)
        {
            GetComponent<Camera>().orthographicSize = transform.parent.localScale.z * 5;
        }
    }
}
