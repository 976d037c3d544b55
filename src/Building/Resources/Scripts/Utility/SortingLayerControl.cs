/*
 * On start, puts this object's skinned mesh renderer on the "UI" sorting layer at order 2.
 */
using UnityEngine;

public class SortingLayerControl : MonoBehaviour {
    private void Start()
    {
        GetComponent<SkinnedMeshRenderer>().sortingLayerName = "UI";
        GetComponent<SkinnedMeshRenderer>().sortingOrder = 2;
    }

    private void Update()
    {
    }
}
