// Stand-in for the foreign namespaces that src files import but take nothing from: one empty declaration each.
namespace P31RestKit { }
namespace P31RestKit.Web { }
namespace P31RestKit.MiniJSON { }
namespace P31RestKit.PurchaseBackend.PurchasableItems { }
namespace Holoville.HOTween { }
namespace Medallion { }
namespace com.clever.cemTools
{
    // Only the target of the unused alias `using SimLoader = com.clever.cemTools.SimLoader;` in CemCodeEditorInterface.cs, which must resolve.
    class SimLoader { }
}
namespace com.clever.commonTools { }
namespace com.clever.sim.scripting { }
namespace com.clever.sim.components { }
namespace com.clever.sim.components.sensors { }
namespace com.clever.sim.challenges { }
namespace GCH { }
namespace GCH.Stats { }
namespace GCH.Components { }
namespace Wendy { }
namespace SoundMan { }
namespace PortableExpressionEvaluator { }
namespace UGameTools { }
namespace Calletor.Generic { }
namespace Assets.Game.Scripts.PlatformService { }
namespace Assets.Game.Scripts.PlatformService.Json { }
