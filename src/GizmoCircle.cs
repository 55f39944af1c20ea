/*
 * Draws a small yellow sphere at this object's position in the editor.
 */
using UnityEngine;

public class GizmoCircle : MonoBehaviour {

    void OnDrawGizmos()
    {
    	Gizmos.color = Color.yellow;
    	Gizmos.DrawSphere(transform.position , 0.2f);
    }
}
