// Stand-in for the anti-cheat toolkit's ObscuredBool: a bool kept plainly, converting both ways.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool
    {
        private bool value;

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool { value = value };
        }

        public static implicit operator bool(ObscuredBool input)
        {
            return input.value;
        }
    }
}
