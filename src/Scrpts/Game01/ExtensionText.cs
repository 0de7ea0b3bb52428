/*
 * Sets UI Text and Image content from LanguageManager lookups; enum overloads pass the member's
 * integer as a string key, e.g. SpriteTextId value 3 becomes "3".
 */
using UnityEngine;
using UnityEngine.UI;
namespace Scrpts.Game01
{
    public static class ExtensionText
    {
        public static void SetText(this Text Text, TextID TextId)
        {
            Text.text = LanguageManager.Instance.GetText(((int)TextId).ToString());
        }

        public static void SetText(this Text Text, string TextId)
        {
            Text.text = LanguageManager.Instance.GetText(TextId);
        }

        public static void SetSpriteText(this Image Image, SpriteTextId SpriteId)
        {
            Image.sprite = LanguageManager.Instance.GetSpriteText(((int)SpriteId).ToString());
        }
    }
}
