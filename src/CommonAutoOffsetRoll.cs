using UnityEngine;

public class CommonAutoOffsetRoll : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        this.rend = base.GetComponent<Renderer>();
    }

    // Update is called once per frame
    private void Update()
    {
        float num = Time.time * this.scrollSpeed;
        // Wrapping at a whole number keeps the offset small without a visible jump on a repeating
        // texture: speed 0.5 at 250 s gives 25.
        if (num > 100f)
        {
            num %= 100f;
        }
        this.rend.material.SetTextureOffset("_MainTex", new Vector2(num, 0f));
    }

    public Renderer rend;
    public float scrollSpeed = 0.5f;
}
