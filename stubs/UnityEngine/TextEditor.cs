// Stand-in for Unity's TextEditor and GUIContent, as used to copy text to the clipboard: Copy puts
// the selected text on TextEditor.clipboard (the system clipboard of this stand-in) and prints it.
using System;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text;

        public GUIContent()
        {
            text = "";
        }

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public class TextEditor
    {
        public static string clipboard = "";

        public GUIContent content = new GUIContent();
        public int cursorIndex;
        public int selectIndex;

        public string text
        {
            get { return content.text ?? ""; }
            set { content.text = value; }
        }

        public string SelectedText
        {
            get
            {
                int from = Math.Min(Math.Min(cursorIndex, selectIndex), text.Length);
                int to = Math.Min(Math.Max(cursorIndex, selectIndex), text.Length);
                return text.Substring(from, to - from);
            }
        }

        public void SelectAll()
        {
            cursorIndex = 0;
            selectIndex = text.Length;
        }

        public void Copy()
        {
            if (cursorIndex != selectIndex)
            {
                clipboard = SelectedText;
                Console.WriteLine("Clipboard: " + clipboard);
            }
        }
    }
}
