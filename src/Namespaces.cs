// Namespaces that files import with `using` but that hold no type of their own.
namespace BRADALIN.Factory { }
namespace BRADALIN.Tuples { }
namespace ClientCommon { }
namespace DataDefinitions { }
namespace ExtensionMethods { }
namespace Iaphs.Support { }
namespace LandanoStudios.Timing { }
namespace LandanoStudios.Util { }
namespace TelraTia.Animation.Tweening { }
namespace TelraTia.Cameras { }
namespace TelraTia.Managers { }
namespace TelraTia.ScriptableObjects { }
namespace TelraTia.Time { }
namespace UI.Foundation { }
namespace Wellezo.Wup { }
namespace WorldMap.Utils { }
