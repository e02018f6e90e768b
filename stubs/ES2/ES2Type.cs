// Stand-in for Easy Save 2's ES2Type (how one type is written and read) and its float type ES2_float.
using System;

public abstract class ES2Type
{
    public Type type;
    public byte key;

    protected ES2Type(Type type)
    {
        this.type = type;
    }

    public abstract void Write(object data, ES2Writer writer);

    public abstract object Read(ES2Reader reader);
}

public sealed class ES2_float : ES2Type
{
    public ES2_float() : base(typeof(float))
    {
        key = 1;
    }

    public override void Write(object data, ES2Writer writer)
    {
        writer.writer.Write((float)data);
    }

    public override object Read(ES2Reader reader)
    {
        return reader.reader.ReadSingle();
    }
}
