// Stand-in for TextMesh Pro (TMPro): text components that keep their text, no glyph rendering.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class TMP_SpriteAsset
    {
        public Texture spriteSheet;
    }

    public class InlineGraphicManager : MonoBehaviour
    {
        public TMP_SpriteAsset spriteAsset;
    }
}
