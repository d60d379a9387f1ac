// Stands in for the native document engine: the native wrap type constants.
namespace quarefen.wordbe
{
    internal sealed class NativeWrapType
    {
        public const int InlineWithText = 0;
        public const int Square = 1;
        public const int Tight = 2;
        public const int Through = 3;
        public const int TopAndBottom = 4;
        public const int Behind = 5;
        public const int OnTop = 6;

        public readonly int Kind;

        private NativeWrapType(int kind)
        {
            Kind = kind;
        }

        public static readonly NativeWrapType[] All =
        {
            new NativeWrapType(InlineWithText), new NativeWrapType(Square), new NativeWrapType(Tight),
            new NativeWrapType(Through), new NativeWrapType(TopAndBottom), new NativeWrapType(Behind),
            new NativeWrapType(OnTop)
        };

        public static System.IntPtr Handle(int kind)
        {
            return HandleTable.HandleOf(All[kind]);
        }
    }
}
