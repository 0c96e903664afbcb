// Stand-ins for the namespaces of outside packages that the game names only in `using` lines (the packages are not
// to be had here, and no type of theirs is used): Cinemachine (Unity's camera package), BitStrap (an inspector
// tools package), CnControls (CN Controls, on-screen joysticks), UnityEngine.SA and UnityEngine.SA.Data (Stan's
// Assets' plugins), UnityEngine.SocialPlatforms (Unity's social API), UnityEngine.UI (Unity's UI package) and
// JoymentSDK, JoymentSDK.Common.Platform (the Joyment SDK). A namespace with no type is not carried into the
// assembly, so each holds one internal marker class for the game's `using` lines to find.
namespace Cinemachine { static class Marker { } }

namespace BitStrap { static class Marker { } }

namespace CnControls { static class Marker { } }

namespace UnityEngine.SA.Data { static class Marker { } }

namespace UnityEngine.SocialPlatforms { static class Marker { } }

namespace UnityEngine.UI { static class Marker { } }

namespace JoymentSDK.Common.Platform { static class Marker { } }
