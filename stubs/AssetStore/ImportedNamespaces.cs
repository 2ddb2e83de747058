// Stand-in for outside namespaces that the scripts only import with `using` (assets absent here): each holds one internal placeholder type,
// since an empty namespace does not reach another assembly.
namespace Animancer { internal static class NamespacePlaceholder { } }
namespace DigitalRuby.LightningBolt { internal static class NamespacePlaceholder { } }
namespace FinalSTART { internal static class NamespacePlaceholder { } }
namespace HutongGames.PlayMaker { internal static class NamespacePlaceholder { } }
namespace I2.Loc { internal static class NamespacePlaceholder { } }
namespace InfinityEngine { internal static class NamespacePlaceholder { } }
namespace Lean.Pool { internal static class NamespacePlaceholder { } }
namespace Michsky.UI.Hexart { internal static class NamespacePlaceholder { } }
namespace MonsterLove.StateMachine { internal static class NamespacePlaceholder { } }
namespace NorvanorLib { internal static class NamespacePlaceholder { } }
namespace SolvaRo.GameEvent { internal static class NamespacePlaceholder { } }
namespace SupanthaPaul { internal static class NamespacePlaceholder { } }
namespace VIDE_Data { internal static class NamespacePlaceholder { } }
namespace WELVANEX.AttackPatterns { internal static class NamespacePlaceholder { } }
