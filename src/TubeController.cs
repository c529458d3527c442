/*
 * Component with an empty Start; it keeps no state and does nothing.
 */
using UnityEngine;

public class TubeController : MonoBehaviour
{
    void Start()
    {
    }
}
