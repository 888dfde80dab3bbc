/*
 * Sways the material's texture offset with a sine of time at two radians per second and bobs the
 * object vertically with a slower sine, both scaled by frame time.
 */
using UnityEngine;

public class ScrollWave : MonoBehaviour
{
    private Material mat;
    public float speed_x;
    public float speed_y = -1f;
    public float speed_z = 1f;

    void Start()
    {
        mat = GetComponent<Renderer>().material;
    }

    void Update()
    {
        float x = speed_x * Mathf.Sin(Time.time * 2f);
        float y = speed_y * Mathf.Sin(Time.time * 2f);
        mat.mainTextureOffset += new Vector2(x, y) * Time.deltaTime;

        // Adding a sine-shaped velocity each frame makes the height swing back and forth instead
        // of drifting steadily.
        float z = speed_z * Mathf.Sin(Time.time * 1f);
        transform.localPosition += new Vector3(0f, z, 0f) * Time.deltaTime;
    }
}
