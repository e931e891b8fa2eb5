/*
 * Stores a circle's center and radius, plus the squared radius computed once in the constructor.
 */
using UnityEngine;

public class FOWFieldData
{
    public float radiusSquare;
    public Vector3 position;
    public float radius;
    public FOWFieldData(Vector3 position, float radius)
    {
        this.position = position;
        this.radius = radius;
        this.radiusSquare =radius * radius;
    }
}
