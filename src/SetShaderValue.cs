/*
 * Copies the public value into the named float property of this sprite's material on every frame.
 */
using UnityEngine;

public class SetShaderValue : MonoBehaviour
{
    public string valueName;
    public float value;
    private Material mat;
    private void Start()
    {
        // Renderer.material gives this renderer its own material instance.
        mat = GetComponent<SpriteRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        mat.SetFloat(valueName, value);
    }
}
