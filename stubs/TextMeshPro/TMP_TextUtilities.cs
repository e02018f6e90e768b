// Stand-in for TextMesh Pro's TMP_TextUtilities: finds the line and the word under a point.
//
// The plain layout used by this stand-in (screen point = world point (x, y)):
// - rich-text tags ("<" up to the next ">") take no room; '\r' is ignored;
// - every other character except '\n' (spaces too) is CharWidth (0.5) units wide; the first
//   character of a line starts at transform.position.x, so character c of a line spans
//   [x + c * 0.5, x + (c + 1) * 0.5];
// - '\n' starts a new line (there is no wrapping); line n is centred at
//   y = transform.position.y - n * LineHeight (1 unit) and spans half a line above and below;
// - a word is a run of letters, digits and apostrophes (a tag inside a run does not break it).
using UnityEngine;

namespace TMPro
{
    public static class TMP_TextUtilities
    {
        public const float CharWidth = 0.5f;
        public const float LineHeight = 1f;

        /// <summary>Index of the line whose centre y is nearest the point; -1 for an empty text.</summary>
        public static int FindNearestLine(TMP_Text text, Vector3 position, Camera camera)
        {
            int lines = text.textInfo.lineCount;
            if (lines == 0)
            {
                return -1;
            }
            int line = Mathf.RoundToInt((text.transform.position.y - position.y) / LineHeight);
            return Mathf.Clamp(line, 0, lines - 1);
        }

        /// <summary>Index in textInfo.wordInfo of the word whose box holds the point, else -1.</summary>
        public static int FindIntersectingWord(TMP_Text text, Vector3 position, Camera camera)
        {
            TMP_WordInfo[] words = text.textInfo.wordInfo;
            for (int i = 0; i < words.Length; i++)
            {
                Vector3 c = WordCentre(text, words[i]);
                float half = words[i].characterCount * CharWidth / 2f;
                if (Mathf.Abs(position.x - c.x) <= half && Mathf.Abs(position.y - c.y) <= LineHeight / 2f)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Centre of the first word equal to the given one (ignoring case), or null.</summary>
        public static Vector3? GetWordPosition(TMP_Text text, string word)
        {
            foreach (TMP_WordInfo w in text.textInfo.wordInfo)
            {
                if (string.Equals(w.GetWord(), word, System.StringComparison.OrdinalIgnoreCase))
                {
                    return WordCentre(text, w);
                }
            }
            return null;
        }

        private static Vector3 WordCentre(TMP_Text text, TMP_WordInfo w)
        {
            Vector3 p = text.transform.position;
            return new Vector3(p.x + (w.firstColumn + w.characterCount / 2f) * CharWidth,
                p.y - w.lineIndex * LineHeight, p.z);
        }
    }
}
