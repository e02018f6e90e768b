// Stand-in for Unity's TextAsset: a file's bytes, read as UTF-8 text, named after the file.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(byte[] bytes, string name)
        {
            data = bytes;
            this.name = name;
        }

        // The host makes inspector fields of TextAsset type from file paths with this.
        public static TextAsset FromFile(string path)
        {
            return new TextAsset(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path));
        }

        public byte[] bytes { get { return (byte[])data.Clone(); } }

        public string text
        {
            get
            {
                int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, bom, data.Length - bom);
            }
        }
    }
}
