using UnityEngine;

public class battleBasePopup : MonoBehaviour {

    void OnDisable()
    {
        // The first two children stay active; every later child is hidden when the popup is
        // disabled.
        for (int i = transform.childCount, n = 2; n < i; n++)
        {
            transform.GetChild(n).gameObject.SetActive(false);
        }
    }
}
