// Stand-ins for namespaces that src/ names but uses nothing of: DOTween's DG.Tweening and the engine's
// UnityEngine.SceneManagement and UnityEngine.SocialPlatforms.
namespace DG.Tweening
{
}

namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.SocialPlatforms
{
}
