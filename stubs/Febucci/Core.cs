// Stand-in for Febucci TextAnimator's Febucci.UI.Core namespace: the scripts only import it; one internal type makes the namespace exist.
namespace Febucci.UI.Core
{
    internal class Placeholder
    {
    }
}
