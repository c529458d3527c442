using UnityEngine;

public class moveTileBg : MonoBehaviour
{
    private Renderer rend;
    private Vector2 uvOffset = Vector2.zero;
    private Vector2 uvAnimationRate = new Vector2(0f, .1f);

    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void LateUpdate()
    {
        // Scrolls the texture 0.1 UV per second vertically; the offset keeps growing and is never
        // wrapped.
        uvOffset += (uvAnimationRate * Time.deltaTime);
        rend.material.mainTextureOffset = uvOffset;
    }
}
