// Stand-ins for the namespaces of outside packages that the game names only in `using` lines (the packages are not
// to be had here, and no type of theirs is used): Cinemachine (Unity's camera package), BitStrap (an inspector
// tools package), CnControls (CN Controls, on-screen joysticks), UnityEngine.SA and UnityEngine.SA.Data (Stan's
// Assets' plugins), UnityEngine.SocialPlatforms (Unity's social API) and UnityEngine.UI (Unity's UI package).
namespace Cinemachine { }

namespace BitStrap { }

namespace CnControls { }

namespace UnityEngine.SA.Data { }

namespace UnityEngine.SocialPlatforms { }

namespace UnityEngine.UI { }
