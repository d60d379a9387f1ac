// Stands in for the native document engine: a length in twips (1440 an inch).
namespace quarefen.MeasureTypes
{
    public partial class Twips
    {
        public Twips(int value)
        {
            Value = value;
        }

        public int Value { get; set; }

        public static Twips operator +(Twips a, Twips b)
        {
            return new Twips((a?.Value ?? 0) + (b?.Value ?? 0));
        }

        public static Twips operator -(Twips a, Twips b)
        {
            return new Twips((a?.Value ?? 0) - (b?.Value ?? 0));
        }

        public static bool operator <(Twips a, Twips b)
        {
            return (a?.Value ?? 0) < (b?.Value ?? 0);
        }

        public static bool operator >(Twips a, Twips b)
        {
            return (a?.Value ?? 0) > (b?.Value ?? 0);
        }

        public static bool operator <=(Twips a, Twips b)
        {
            return (a?.Value ?? 0) <= (b?.Value ?? 0);
        }

        public static bool operator >=(Twips a, Twips b)
        {
            return (a?.Value ?? 0) >= (b?.Value ?? 0);
        }

        public static explicit operator int(Twips twips)
        {
            return twips?.Value ?? 0;
        }
    }
}
