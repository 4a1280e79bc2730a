// Stand-in for the TextMeshPro package of the Unity engine (not the package itself): a text display.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text = "";
    }
}
