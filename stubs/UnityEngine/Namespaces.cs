// Stand-in for NGUI's UILabel, and for the namespaces src/ names but calls nothing from:
// UnityEngine.UI, UnityEngine.SocialPlatforms.GameCenter and DOTween's DG.Tweening. An internal
// type is what makes a namespace visible to another assembly.
public class UILabel : UnityEngine.MonoBehaviour
{
    public string text;
}

namespace UnityEngine.UI { internal class Empty { } }

namespace UnityEngine.SocialPlatforms.GameCenter { internal class Empty { } }

namespace DG.Tweening { internal class Empty { } }
