// Stands in for the blur image effect on the 3D camera (drawn by a renderer; callers only set enabled).
using UnityEngine;

public class Blur : MonoBehaviour
{
}
