// Stand-in for Easy Save 2's ES2Reader: a BinaryReader, plus arrays read back as ES2Writer writes them.
using System.IO;

public class ES2Reader
{
    public BinaryReader reader;

    public ES2Reader(BinaryReader reader)
    {
        this.reader = reader;
    }

    public T[] ReadArray<T>(ES2Type type)
    {
        T[] result = new T[reader.ReadInt32()];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = (T)type.Read(this);
        }
        return result;
    }
}
