using UnityEngine;

/// <summary>
/// Start is empty, so this component adds no behavior.
/// </summary>
public class WallScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }
}
