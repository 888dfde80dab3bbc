/*
 * Scrolls this renderer's material texture offset at a steady rate of four times speed per second
 * on each axis.
 */
using UnityEngine;

public class ScrollUV : MonoBehaviour
{
    private Material mat;
    public float speed_x;
    public float speed_y = -1f;

    void Start()
    {
        mat  = GetComponent<Renderer>().material;
    }

    void Update()
    {
            mat.mainTextureOffset += new Vector2(speed_x, speed_y) * Time.deltaTime * 4f;
    }
}
