/*
 * Assigns the chosen sorting layer and order to this object's MeshRenderer at Start, setting the
 * mesh's draw order.
 */
using UnityEngine;

public class SortingMesh : MonoBehaviour
{
    public string sortingLayer;
    public int orderInLayer;
    private MeshRenderer mesh;

    void Start()
        {
        mesh = GetComponent<MeshRenderer>();
        mesh.sortingLayerName = sortingLayer;
        mesh.sortingOrder = orderInLayer;
    }
 

}
