using UnityEngine;
using UnityEngine.UI;

public class ShaderValueChange : MonoBehaviour
{

    public string valueName;
    Image image;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        // Both bounds inclusive for floats, so 0 and 1 are possible.
        float value = Random.Range(0f, 1f);

        // Sets the value on the material the Image returns, which may be shared with other Images.
        image.material.SetFloat(valueName, value);
    }

    
}
