// Stand-in for TextMeshPro's TextAlignmentOptions (TMPro): the alignments the scripts set, plus TopLeft, the default.
namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft,
        Top,
        MidlineLeft,
        Center,
        Bottom
    }
}
