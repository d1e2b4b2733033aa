/*
 * Applies the sorting layer name and order set in the inspector to this object's MeshRenderer
 * during Awake.
 */
using UnityEngine;

public class SortingLayerExposer : MonoBehaviour
{

    public int SortingOrder;
    public string SortingLayerName = "Default";

    void Awake()
    {
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
        gameObject.GetComponent<MeshRenderer>().sortingOrder = SortingOrder;
    }
}
