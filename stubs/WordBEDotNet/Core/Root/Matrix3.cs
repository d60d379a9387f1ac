// Stands in for the native document engine: a 2D affine transform (2 rows of 3).
namespace quarefen
{
    public partial class Matrix3
    {
        public Matrix3(float m00, float m01, float m02, float m10, float m11, float m12)
        {
            M00 = m00;
            M01 = m01;
            M02 = m02;
            M10 = m10;
            M11 = m11;
            M12 = m12;
        }

        public float M00 { get; }
        public float M01 { get; }
        public float M02 { get; }
        public float M10 { get; }
        public float M11 { get; }
        public float M12 { get; }
    }
}
