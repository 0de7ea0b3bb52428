using UnityEngine.UI;

namespace belnolor
{
    /// <summary>
    /// Localised text and sprite helpers over LanguageManager.
    /// </summary>
    public static class ExtensionText
    {
        public static void SetText(this Text Text, TextID TextId)
        {
            // Keyed by the enum's number as a string.
            Text.text = LanguageManager.Instance.GetText(((int)TextId).ToString());
        }

        public static void SetText(this Text Text, string TextId)
        {
            Text.text = LanguageManager.Instance.GetText(TextId);
        }

        public static void SetSpriteText(this Image Image, SpriteTextId SpriteId)
        {
            Image.sprite = LanguageManager.Instance.GetSpriteText((int)SpriteId);
        }
    }
}
