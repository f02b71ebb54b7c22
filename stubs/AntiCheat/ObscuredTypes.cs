// Stand-in for CodeStage.AntiCheat.ObscuredTypes (Anti-Cheat Toolkit): ObscuredInt and ObscuredFloat are
// plain value types that hold the value, with the implicit conversions the callers use.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        int value;

        public static implicit operator ObscuredInt(int v)
        {
            ObscuredInt o;
            o.value = v;
            return o;
        }

        public static implicit operator int(ObscuredInt o)
        {
            return o.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public struct ObscuredFloat
    {
        float value;

        public static implicit operator ObscuredFloat(float v)
        {
            ObscuredFloat o;
            o.value = v;
            return o;
        }

        public static implicit operator float(ObscuredFloat o)
        {
            return o.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
