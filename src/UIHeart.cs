/*
 * Shows one heart slot as filled or empty by enabling either the fill image (true) or the
 * background image (false), never both.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeart : MonoBehaviour
{

    public Image image;
    public Image bg;
   
   public  void SetHeart(bool b)
    {
        if (b)
        {
            image.enabled = true;
            bg.enabled = false;
        }
        else
        {
            image.enabled = false;
            bg.enabled = true;
        }
    }

}
