// Stand-in for the anti-cheat toolkit's ObscuredInt: an int kept plainly, converting both ways.
using System;
using System.Globalization;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Unlike the toolkit's type, no cheating detector is ever told of a changed value.
    /// </summary>
    [Serializable]
    public struct ObscuredInt
    {
        private int value;

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt { value = value };
        }

        public static implicit operator int(ObscuredInt input)
        {
            return input.value;
        }

        public static ObscuredInt operator ++(ObscuredInt input)
        {
            return input.value + 1;
        }

        public static ObscuredInt operator --(ObscuredInt input)
        {
            return input.value - 1;
        }

        public override string ToString()
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
