/*
 * Shows a fixed version label in the assigned text when started.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Version : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI proUGUI;

    // Use this for initialization
    void Start()
    {
        proUGUI.text = "ver1.0.8b";
    }

}
