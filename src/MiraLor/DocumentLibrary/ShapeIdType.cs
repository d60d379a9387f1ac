namespace DocumentLibrary
{
    /// <summary>
    /// The id of a shape on a drawing sheet. Two ids are equal when their values are.
    /// </summary>
    public class ShapeIdType
    {
        private readonly uint _value;

        public ShapeIdType(uint value)
        {
            _value = value;
        }

        public uint getValue()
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
