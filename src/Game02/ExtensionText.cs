/*
 * Fills UI Text and Image from LanguageManager by key; the enum overloads turn the member's
 * integer value into the key, e.g. a TextID of 7 looks up "7".
 */
using UnityEngine;
using UnityEngine.UI;
using Game02;

namespace Game02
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
