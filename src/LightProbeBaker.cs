/*
 * Builds one spherical-harmonics probe from the flat ambient colour and the listed directional
 * lights. An inspector button then writes copies of it into the scene's baked light probes, so
 * every probe carries identical lighting.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Sirenix.OdinInspector;

/// <summary>
/// 將烘焙方式與燈效結果，且有從顏色。關於顏色疊層問題。目前沒有想到怎麼處理較好的
/// 烘焙過後會覆蓋原來的資料，所以如果要回復靜態的話，需要將烘焙後的祥房本清空。
/// 不清掉的話，有再啟用會靜態的情況產生
/// </summary>
public class LightProbeBaker : MonoBehaviour
{
    private SphericalHarmonicsL2[] _probes;

    private const int _probeCounts = 4;//默认4确保4个leftside跟rightside都可以使用

    [Tooltip("由於物體使用LightProbe會忽略AmbientProbe，所以烘焙時需要額外將AmbientProbe烘焙進LightProbe")]
    [SerializeField]
    private bool _addEnvironmentColor = true;

    [Header("要烘焙燈光的燈，只有沒有投射影子的DirectionalLight適用")]
    [SerializeField]
    private Light[] _directionalLights = new Light[4];

    [Button]
    private void Bake()
    {
        _probes = new SphericalHarmonicsL2[_probeCounts];

        SphericalHarmonicsL2 probe;
        probe = new SphericalHarmonicsL2();
        probe.Clear();

        ///有打開背景色
        if (_addEnvironmentColor)
        {
            if (RenderSettings.ambientMode == AmbientMode.Flat)
            {
                probe.AddAmbientLight(RenderSettings.ambientLight);
            }
            else
            {
                Debug.LogError("目前尚未支援烘焙單色模式以外的AmbientProbe");
            }
        }

        //直接把燈光取出然後丟進探針
        foreach (var light in _directionalLights)
        {
            if (light == null) continue;
            // The negated forward vector is passed as the light's direction, together with its
            // colour and intensity; empty slots in the array are skipped.
            probe.AddDirectionalLight(-light.transform.forward, light.color, light.intensity);
        }

        for (int i = 0; i < _probeCounts; i++)
        {
            // SphericalHarmonicsL2 is a struct, so each of the four slots holds its own copy of
            // the same probe.
            _probes[i] = probe;
        }

        LightmapSettings.lightProbes.bakedProbes = _probes;
    }
}
