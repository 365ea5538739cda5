/*
 * Lets an effect remove its own GameObject when SelfDestruct is called.
 */
using UnityEngine;

public class jumpFXController : MonoBehaviour
{
    public void SelfDestruct()
    {
        Destroy(this.gameObject);
    }
}
