/*
 * Holds one vertex's index, local position and weight, set together by the constructor.
 */
using UnityEngine;

class CVertexWeight
{
    public int index;
    public Vector3 localPosition;
    public float weight;

    public CVertexWeight(int i, Vector3 p, float w)
    {
        index = i;
        localPosition = p;
        weight = w;
    }
}
