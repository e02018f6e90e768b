// Stand-in for Easy Save 2's ES2Writer: a BinaryWriter, plus arrays written as a count and each
// element through the element type's registered ES2Type.
using System.IO;

public class ES2Writer
{
    public BinaryWriter writer;

    public ES2Writer(BinaryWriter writer)
    {
        this.writer = writer;
    }

    public void Write<T>(T[] param)
    {
        ES2Type es2Type = ES2.GetES2Type(typeof(T));
        writer.Write(param.Length);
        foreach (T item in param)
        {
            es2Type.Write(item, this);
        }
    }
}
