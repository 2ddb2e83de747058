// Stand-in for TextMeshPro's TextMeshPro and TextMeshProUGUI components (TMPro): the world-space and UI text components, plain TMP_Text.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
