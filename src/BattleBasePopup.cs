/*
 * Whenever this popup is disabled, it deactivates every child after the first two.
 */
using UnityEngine;

public class battleBasePopup : MonoBehaviour {

    void OnDisable()
    {
        for (int count = transform.childCount, i = 2; i < count; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
