using UnityEngine;

/// <summary>
/// A screen that opens and closes through the "IsOpen" bool of its Animator.
/// </summary>
public class Menu : MonoBehaviour
{
    public bool IsOpen
    {
        get { return GetComponent<Animator>().GetBool("IsOpen"); }
        set { GetComponent<Animator>().SetBool("IsOpen", value); }
    }
}
