// Stand-in for TextMesh Pro's TMP_TextInfo and TMP_WordInfo: the lines and words of a text,
// found by the plain layout written down in TMP_TextUtilities.cs.
using System.Collections.Generic;
using System.Text;

namespace TMPro
{
    public class TMP_TextInfo
    {
        internal readonly string source;
        public int lineCount;
        public TMP_WordInfo[] wordInfo;

        /// <summary>
        /// Real TextMesh Pro fills this object during its layout pass, which wraps lines; here the
        /// constructor builds it from the string alone, so a line ends only at '\n'.
        /// </summary>
        public TMP_TextInfo(string text)
        {
            source = text;
            List<TMP_WordInfo> words = new List<TMP_WordInfo>();
            StringBuilder word = null;
            int line = 0, column = 0, start = 0;
            string s = text ?? "";
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '<' && s.IndexOf('>', i) > i)
                {
                    i = s.IndexOf('>', i);       // a rich-text tag takes no room
                    continue;
                }
                bool wordChar = char.IsLetterOrDigit(c) || c == '\'' || c == '\u2019';
                if (!wordChar && word != null)
                {
                    words.Add(new TMP_WordInfo(word.ToString(), line, start));
                    word = null;
                }
                if (c == '\r')
                {
                    continue;
                }
                if (c == '\n')
                {
                    line++;
                    column = 0;
                    continue;
                }
                if (wordChar)
                {
                    if (word == null)
                    {
                        word = new StringBuilder();
                        start = column;
                    }
                    word.Append(c);
                }
                column++;
            }
            if (word != null)
            {
                words.Add(new TMP_WordInfo(word.ToString(), line, start));
            }
            lineCount = s.Length == 0 ? 0 : line + 1;
            wordInfo = words.ToArray();
        }
    }

    /// <summary>
    /// Unlike the real TMP_WordInfo, which holds first and last character indices, this one keeps
    /// the word's text, its line and its column.
    /// </summary>
    public struct TMP_WordInfo
    {
        private readonly string word;
        /// <summary>Line of the word (0 = first) and the column of its first character.</summary>
        public readonly int lineIndex;
        public readonly int firstColumn;

        public TMP_WordInfo(string word, int lineIndex, int firstColumn)
        {
            this.word = word;
            this.lineIndex = lineIndex;
            this.firstColumn = firstColumn;
        }

        public int characterCount
        {
            get { return word == null ? 0 : word.Length; }
        }

        public string GetWord()
        {
            return word ?? "";
        }
    }
}
