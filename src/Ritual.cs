using UnityEngine;

public abstract class Ritual : MonoBehaviour
{
    protected Monk monk;

    // Use this for initialization
    void Awake()
    {
        // Cached in Awake so subclasses can use monk in Update. This needs a Monk on the same
        // object.
        monk = GetComponent<Monk>();
    }
}
