/*
 * Scrolls the first material's main texture offset each frame by x1speed and y1speed units per
 * second, starting from zero in Start.
 */
using UnityEngine;

public class test_uv : MonoBehaviour
{
    public float x1speed;
    public float y1speed;
    Vector2 v1;
    void Start()
    {
        v1 = Vector2.zero;

    }

    // Update is called once per frame
    void Update()
    {
        v1.x += Time.deltaTime * x1speed;
        v1.y += Time.deltaTime * y1speed;
        GetComponent<Renderer>().materials[0].mainTextureOffset = v1;

    }
}
