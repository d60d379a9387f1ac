namespace DocumentLibrary
{
    /// <summary>
    /// The id of a shape on a drawing sheet. Two ids are equal when their values are.
    /// </summary>
    public class ShapeIdType
    {
        private readonly int _value;

        public ShapeIdType(int value)
        {
            _value = value;
        }

        public int getValue()
        {
            return _value;
        }

        public override bool Equals(object obj)
        {
            return obj is ShapeIdType other && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }
    }
}
