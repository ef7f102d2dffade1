/*
 * Pairs a Transform with an untyped ArrayList of weights, which the constructor creates empty.
 */
using System.Collections;
using UnityEngine;

class CWeightList
{
    public Transform transform;
    public ArrayList weights;

    public CWeightList()
    {
        weights = new ArrayList();
    }
}
