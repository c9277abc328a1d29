/*
 * When selected in the editor, draws a yellow sphere at the camera's top-right near-plane corner
 * and logs its position.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public float size;
    private void OnDrawGizmosSelected()
    {
        Camera cam = GetComponent<Camera>();

        Vector3 pos = cam.ViewportToWorldPoint(new Vector3(1, 1, cam.nearClipPlane));
        Debug.Log(pos);

        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(pos, size);
    }
}
