/*
 * Recolours sprites, particle systems, line renderers and mesh materials to a single colour. The
 * colour is chosen from the object's colour category and the game's current colour-blind mode.
 * Start records the first sprite's colour as the base. Update polls the global mode every frame
 * and calls ChangeColor only when the mode differs from the cached value, so recolouring happens
 * once per mode change. ChangeColor gets the shared colour from ColorSwitch and applies it to each
 * kind of target in turn.
 */
using InControl;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;

public class ColorblindColorModify : MonoBehaviour
{
    /// <summary>
    /// Category of the original colour; it picks which branch of ColorSwitch applies.
    /// </summary>
    public ColorBlindColor originColorType;
    [SerializeField]
    [Header("受色弱模式影響的sprite")]
    SpriteRenderer[] spriteRenderers;

    [SerializeField]
    [Header("受色弱模式影響的particle")]
    ParticleSystem[] particleSystems;

    [SerializeField]
    [Header("受色弱模式影響的particle(深色的)")]
    ParticleSystem[] particleSystemsDark;

    [SerializeField]
    [Header("受色弱模式影響的LineRender")]
    LineRenderer[] lineRenderers;

    [SerializeField]
    [Header("受色弱模式影響的Mat")]
    MeshRenderer[] meshRenders;
    /// <summary>
    /// Last mode seen by Update. It starts at the enum's default value, so if the global setting
    /// already equals that default, no recolour happens until the setting changes.
    /// </summary>
    ColorBlindMode supportSettingColorBlind;
    /// <summary>
    /// The first sprite's colour before any recolouring, the base every mode is derived from.
    /// </summary>
    Color originColor;
    void Start()
    {
        // Only the first sprite is sampled. With no sprites, originColor keeps its default, and
        // ChangeColor returns before using it.
        if (spriteRenderers.Length != 0) originColor = spriteRenderers[0].color;
    }

    void Update()
    {
        // Runs every frame, but returns here unless the mode has changed since the last call.
        if (MyGame.m.supportSettingColorBlind == supportSettingColorBlind) return;
        supportSettingColorBlind = MyGame.m.supportSettingColorBlind;
        ChangeColor();
    }

    /// <summary>
    /// Every target gets one shared colour, derived from the first sprite's original colour. An
    /// empty sprite array returns early, so particles, lines and meshes are then left untouched as
    /// well.
    /// </summary>
    void ChangeColor()
    {
        if (spriteRenderers.Length == 0) return;
        // For Red, Gray, or a mode with no case, this is the first sprite's original colour.
        var resultColor = ColorSwitch(originColorType, originColor);

        foreach (var item in spriteRenderers)
        {
            item.color = resultColor;
        }

        if (particleSystems.Length != 0)
        {
            foreach (var item in particleSystems)
            {
                var main = item.main;
                // Reads the current start colour only to keep its alpha.
                var mm = main.startColor.color;
                // RGB comes from the shared colour and alpha from the particle's own start colour,
                // so faded particles stay faded.
                ParticleSystem.MinMaxGradient newColor = new ParticleSystem.MinMaxGradient(new Color(resultColor.r, resultColor.g, resultColor.b, mm.a));
                main.startColor = newColor;
            }
        }

        if (particleSystemsDark.Length != 0)
        {
            foreach (var item in particleSystemsDark)
            {
                var main = item.main;
                var mm = main.startColor.color;
                // The dark list gets exactly the same treatment as particleSystems.
                ParticleSystem.MinMaxGradient newColor = new ParticleSystem.MinMaxGradient(new Color(resultColor.r, resultColor.g, resultColor.b, mm.a));
                main.startColor = newColor;
            }
        }

        if (lineRenderers.Length != 0)
        {
            // Both colour keys hold the same colour, so the line is solid along its length.
            GradientColorKey[] colorK = new GradientColorKey[2];
            colorK[0].color = resultColor;
            colorK[0].time = 0f;
            colorK[1].color = resultColor;
            colorK[1].time = 1f;

            GradientAlphaKey[] alphaK = new GradientAlphaKey[2];
            // Alpha runs from 1 at the start to 0 at the end, replacing any alpha keys the line
            // had before.
            alphaK[0].alpha = 1f; 
            alphaK[0].time = 0f;
            alphaK[1].alpha = 0f; 
            alphaK[1].time = 1f;
            foreach (var item in lineRenderers)
            {
                // The gradient is read, rewritten and assigned back so the renderer takes the new
                // keys.
                var gradient = item.colorGradient;
                gradient.SetKeys(colorK, alphaK);
                item.colorGradient = gradient;
            }
        }


        if (meshRenders.Length != 0)
        {
            foreach (var item in meshRenders)
            {
                // Accessing Renderer.material gives this renderer its own material instance. Only
                // its "_Color" property is changed.
                item.material.SetColor("_Color",resultColor);
            }
        }


    }

    /// <summary>
    /// Starts from inputColor and overrides it only for specific category and mode pairs, reading
    /// the global mode directly. Blue under Deuteranopia or Protanopia becomes cbBlueProtan, while
    /// Blue under Tritanopia keeps its input. Purple gets a different colour for each of the three
    /// modes. Orange under Deuteranopia or Protanopia shares cbOrangeProtan, Tritanopia gives
    /// cbOrangeTritan, and ColorIncrease keeps the input.
    /// </summary>
    Color ColorSwitch(ColorBlindColor coorBlindColor, Color inputColor)
    {
        var resultColor = inputColor;

        switch (coorBlindColor)
        {
            case ColorBlindColor.Red:

                break;
            case ColorBlindColor.Blue:
                switch (MyGame.m.supportSettingColorBlind)
                {
                    case ColorBlindMode.Tritanopia:

                        break;
                    case ColorBlindMode.Deuteranopia:
                        resultColor = GameCommonColor.cbBlueProtan;
                        break;
                    case ColorBlindMode.Protanopia:
                        resultColor = GameCommonColor.cbBlueProtan;
                        break;
                }
                break;
            case ColorBlindColor.Purple:
                switch (MyGame.m.supportSettingColorBlind)
                {
                    case ColorBlindMode.Deuteranopia:
                        resultColor = GameCommonColor.cbPurpleProtanWhiteBlue;
                        break;
                    case ColorBlindMode.Protanopia:
                        resultColor = GameCommonColor.cbPurpleProtanWhiteGreen;
                        break;
                    case ColorBlindMode.Tritanopia:
                        resultColor = GameCommonColor.cbPurpleTritan;
                        break;
                }
                break;
            case ColorBlindColor.Orange:
                switch (MyGame.m.supportSettingColorBlind)
                {
                    case ColorBlindMode.Deuteranopia:
                        resultColor = GameCommonColor.cbOrangeProtan;
                        break;
                    case ColorBlindMode.Protanopia:
                        resultColor = GameCommonColor.cbOrangeProtan;
                        break;
                    case ColorBlindMode.Tritanopia:
                        resultColor = GameCommonColor.cbOrangeTritan;
                        break;
                    case ColorBlindMode.ColorIncrease:
                        break;
                }

                break;
            case ColorBlindColor.Gray:
                break;
        }



        return resultColor;
    }
}
