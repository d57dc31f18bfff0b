using UnityEngine;

[System.Serializable]
public class InitPosition
{
    // lúc chưa nhấn start
    public Vector3 firstPos;
    public float firstScale;

    // sau khi nhấn start
    public Vector3 secondPos;
    public float secondScale;
}
