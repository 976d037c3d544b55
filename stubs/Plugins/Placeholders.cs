// Stands in for SDKs the game only imports: one placeholder each, so that their namespaces exist.
namespace Toast { internal class Placeholder { } }
namespace Doozy.Runtime.UIManager.Components { internal class Placeholder { } }
namespace Doozy.Runtime.UIManager.Containers { internal class Placeholder { } }
namespace LitJson { internal class Placeholder { } }
namespace I2.Loc { internal class Placeholder { } }
namespace DarkTonic.MasterAudio { internal class Placeholder { } }
namespace BackEnd { internal class Placeholder { } }
namespace CodeStage.AntiCheat.ObscuredTypes { internal class Placeholder { } }
namespace DG.Tweening { internal class Placeholder { } }
namespace TMPro { internal class Placeholder { } }
namespace Stores { internal class Placeholder { } }
