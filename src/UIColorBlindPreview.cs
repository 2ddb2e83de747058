/*
 * Recolors five preview swatches whenever the colour-blind setting changes, polling it every frame
 * and writing a fixed RGB set for each mode.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIColorBlindPreview : MonoBehaviour
{
    /// <summary>
    /// Last mode applied; it starts at the enum's zero value, so if the setting already equals that
    /// value, no colors are written until it changes.
    /// </summary>
    ColorBlindMode preColorBlind;

    public Image[] images;

    private void Update()
    {

        // Comparing with the cached mode limits the writes to frames where the setting changed.
        if (preColorBlind != MyGame.m.supportSettingColorBlind)
        {
            preColorBlind = MyGame.m.supportSettingColorBlind;

            // images needs at least five entries; the fifth swatch gets the same color in every
            // listed mode.
            switch (MyGame.m.supportSettingColorBlind)
            {
                case ColorBlindMode.NormalVision:
                    // Colors are 0 to 1 RGB, and the three-argument Color constructor leaves alpha
                    // at 1.
                    images[0].color = new Color(1, 0.49f, 0.51f);
                    images[1].color = new Color(1, 0.77f, 0.38f);
                    images[2].color = new Color(0.83f, 0.65f, 0.96f);
                    images[3].color = new Color(0.54f, 0.87f, 0.93f);
                    images[4].color = new Color(0.38f, 0.34f, 0.35f);
                    break;

                case ColorBlindMode.ColorIncrease:
                    images[0].color = new Color(0.9921569f, 0.01568628f, 0.0627451f);
                    images[1].color = new Color(1, 0.64f, 0.01f);
                    images[2].color = new Color(0.96f, 0.5f, 0.99f);
                    images[3].color = new Color(0.0f, 1.0f, 1.0f);
                    images[4].color = new Color(0.38f, 0.34f, 0.35f);
                    break;
                case ColorBlindMode.Protanopia:
                    images[0].color = new Color(0.99f, 0.01f, 0.06f);
                    images[1].color = new Color(1, 1.0f, 0.0f);
                    images[2].color = new Color(0.0f, 0.9960785f, 0.7098039f);
                    images[3].color = new Color(0f, 0.4745098f, 1f);
                    images[4].color = new Color(0.38f, 0.34f, 0.35f);
                    break;
                case ColorBlindMode.Deuteranopia:
                    images[0].color = new Color(0.99f, 0.01f, 0.06f);
                    images[1].color = new Color(0.98f, 0.98f, 0.01f);
                    images[2].color = new Color(1.0f, 0.0f, 1.0f);
                    images[3].color = new Color(0.0f, 0.45f, 1f);
                    images[4].color = new Color(0.38f, 0.34f, 0.35f);
                    break;
                case ColorBlindMode.Tritanopia:
                    images[0].color = new Color(0.99f, 0.01f, 0.06f);
                    images[1].color = new Color(1, 1.0f, 0.0f);
                    images[2].color = new Color(0.0f, 1.0f, 0.0f);
                    images[3].color = new Color(0.0f, 0.9411765f, 1.0f);
                    images[4].color = new Color(0.38f, 0.34f, 0.35f);
                    break;
                // Other modes leave the swatches as they were while preColorBlind still records
                // the new mode, so switching back to a listed mode repaints.
                default:

                    break;
            }
        }
    }
}
