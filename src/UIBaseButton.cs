/*
 * Caches the Button component on this object at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBaseButton : MonoBehaviour
{
    Button button;

    public void Start(){
        button = GetComponent<Button>();
    }
}
