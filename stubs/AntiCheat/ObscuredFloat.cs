// Stand-in for the anti-cheat toolkit's ObscuredFloat: a float kept plainly, converting both ways.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat
    {
        private float value;

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat { value = value };
        }

        public static implicit operator float(ObscuredFloat input)
        {
            return input.value;
        }
    }
}
