/*
 * Scrolls a mesh's texture sideways by moving its material offset, after applying the chosen
 * sorting layer and order. SetDirection multiplies Speed by dir, so 0 stops the scrolling and a
 * negative value reverses it.
 */
using UnityEngine;

public class BGScrolling : BGDirection
{
    public string sortingLayer;
    public int orderInLayer;
    public float Speed = 0.5f;
    private MeshRenderer mesh;
    private float currentSpeed;
    // Use this for initialization
    void Start()
    {
        mesh = GetComponent<MeshRenderer>();
        mesh.sortingLayerName = sortingLayer;
        mesh.sortingOrder = orderInLayer;
        currentSpeed = Speed;
    }
    public override void SetDirection (float dir){
        currentSpeed = Speed * dir;
    }

    // Update is called once per frame
    void Update()
    {
        if (currentSpeed != 0)
           mesh.material.mainTextureOffset -= new Vector2(Time.deltaTime * currentSpeed, 0);
    }
}
