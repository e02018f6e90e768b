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
        bool selected;

        public void SelectAll()
        {
            selected = true;
        }

        public void Copy()
        {
            if (selected && !string.IsNullOrEmpty(content.text))
            {
                clipboard = content.text;
                Console.WriteLine("Clipboard: " + clipboard);
            }
        }
    }
}
