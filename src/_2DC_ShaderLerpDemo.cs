using UnityEngine;

/// <summary>
/// Runs in edit mode as well, so the shader value animates without entering Play mode.
/// </summary>
[ExecuteInEditMode]
public class _2DC_ShaderLerpDemo : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (mat != null)
        {
            // Samples the curve at Time.time*Speed and scales the result by Mul.
            mat.SetFloat(variable, anm.Evaluate(Time.time*Speed)*Mul);
        }
    }

    public float Mul = 1f;
    public float Speed = 1f;

    public Material mat;
    public string variable;
    public AnimationCurve anm;
}
