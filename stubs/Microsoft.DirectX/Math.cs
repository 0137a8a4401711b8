// Stand-in for Managed DirectX 1.1, namespace Microsoft.DirectX (this host has no DirectX).
// Real: the vector and matrix math is computed as Direct3D defines it (left-handed, row vectors, v * M).
// GraphicsStream takes the vertex data written to a locked vertex buffer (checking it fits) and draws nothing.

using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.DirectX
{
    public struct Vector2
    {
        public float X;
        public float Y;
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float valueX, float valueY, float valueZ)
        {
            X = valueX;
            Y = valueY;
            Z = valueZ;
        }

        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        public void Normalize()
        {
            float length = Length();
            if (length > 0)
            {
                X /= length;
                Y /= length;
                Z /= length;
            }
        }

        public static Vector3 Normalize(Vector3 source)
        {
            source.Normalize();
            return source;
        }

        public void Scale(float scalingFactor)
        {
            X *= scalingFactor;
            Y *= scalingFactor;
            Z *= scalingFactor;
        }

        public static Vector3 Lerp(Vector3 left, Vector3 right, float interpolater)
        {
            return left + (right - left) * interpolater;
        }

        public static Vector3 TransformCoordinate(Vector3 source, Matrix sourceMatrix)
        {
            Matrix m = sourceMatrix;
            float x = source.X * m.M11 + source.Y * m.M21 + source.Z * m.M31 + m.M41;
            float y = source.X * m.M12 + source.Y * m.M22 + source.Z * m.M32 + m.M42;
            float z = source.X * m.M13 + source.Y * m.M23 + source.Z * m.M33 + m.M43;
            float w = source.X * m.M14 + source.Y * m.M24 + source.Z * m.M34 + m.M44;
            return new Vector3(x / w, y / w, z / w);
        }

        // Screen point (pixels, depth in [MinZ, MaxZ]) back to the object space of world * view * projection.
        public static Vector3 Unproject(Vector3 v, object viewport, Matrix projection, Matrix view, Matrix world)
        {
            Direct3D.Viewport vp = (Direct3D.Viewport)viewport;
            Matrix inverse = world * view * projection;
            inverse.Invert();
            Vector3 clip = new Vector3(
                (v.X - vp.X) * 2 / vp.Width - 1,
                1 - (v.Y - vp.Y) * 2 / vp.Height,
                (v.Z - vp.MinZ) / (vp.MaxZ - vp.MinZ));
            return TransformCoordinate(clip, inverse);
        }

        public static Vector3 operator +(Vector3 left, Vector3 right)
        {
            return new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
        }

        public static Vector3 operator -(Vector3 left, Vector3 right)
        {
            return new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
        }

        public static Vector3 operator *(Vector3 left, float right)
        {
            return new Vector3(left.X * right, left.Y * right, left.Z * right);
        }

        /// <summary>
        /// Dot and Cross are internal in this stub; Managed DirectX has them as public static
        /// methods of Vector3.
        /// </summary>
        internal static float Dot(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }
    }

    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float valueX, float valueY, float valueZ, float valueW)
        {
            X = valueX;
            Y = valueY;
            Z = valueZ;
            W = valueW;
        }

        public void Normalize()
        {
            float length = (float)Math.Sqrt(X * X + Y * Y + Z * Z + W * W);
            if (length > 0)
            {
                X /= length;
                Y /= length;
                Z /= length;
                W /= length;
            }
        }
    }

    public struct Plane
    {
        /// <summary>
        /// A to D are internal here; in Managed DirectX they are public fields of Plane.
        /// </summary>
        internal float A;
        internal float B;
        internal float C;
        internal float D;

        public static Plane FromPointNormal(Vector3 point, Vector3 normal)
        {
            return new Plane { A = normal.X, B = normal.Y, C = normal.Z, D = -Vector3.Dot(point, normal) };
        }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public static Matrix Identity
        {
            get { return new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 }; }
        }

        public static Matrix Translation(float offsetX, float offsetY, float offsetZ)
        {
            Matrix m = Identity;
            m.M41 = offsetX;
            m.M42 = offsetY;
            m.M43 = offsetZ;
            return m;
        }

        public static Matrix Translation(Vector3 offset)
        {
            return Translation(offset.X, offset.Y, offset.Z);
        }

        public static Matrix RotationX(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new Matrix { M11 = 1, M22 = c, M23 = s, M32 = -s, M33 = c, M44 = 1 };
        }

        public static Matrix RotationY(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new Matrix { M11 = c, M13 = -s, M22 = 1, M31 = s, M33 = c, M44 = 1 };
        }

        public static Matrix RotationZ(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new Matrix { M11 = c, M12 = s, M21 = -s, M22 = c, M33 = 1, M44 = 1 };
        }

        public static Matrix Scaling(float sx, float sy, float sz)
        {
            return new Matrix { M11 = sx, M22 = sy, M33 = sz, M44 = 1 };
        }

        public static Matrix LookAtLH(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Vector3 z = Vector3.Normalize(cameraTarget - cameraPosition);
            Vector3 x = Vector3.Normalize(Vector3.Cross(cameraUpVector, z));
            Vector3 y = Vector3.Cross(z, x);
            return new Matrix
            {
                M11 = x.X, M12 = y.X, M13 = z.X,
                M21 = x.Y, M22 = y.Y, M23 = z.Y,
                M31 = x.Z, M32 = y.Z, M33 = z.Z,
                M41 = -Vector3.Dot(x, cameraPosition),
                M42 = -Vector3.Dot(y, cameraPosition),
                M43 = -Vector3.Dot(z, cameraPosition),
                M44 = 1
            };
        }

        public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float znearPlane, float zfarPlane)
        {
            float yScale = (float)(1 / Math.Tan(fieldOfViewY / 2));
            float depth = zfarPlane / (zfarPlane - znearPlane);
            return new Matrix
            {
                M11 = yScale / aspectRatio,
                M22 = yScale,
                M33 = depth,
                M34 = 1,
                M43 = -znearPlane * depth
            };
        }

        // The instance forms replace this matrix with the transform, as Managed DirectX does.
        public void Translate(float x, float y, float z)
        {
            this = Translation(x, y, z);
        }

        public void Translate(Vector3 v)
        {
            this = Translation(v);
        }

        public void RotateX(float angle)
        {
            this = RotationX(angle);
        }

        public void RotateZ(float angle)
        {
            this = RotationZ(angle);
        }

        public void Scale(float x, float y, float z)
        {
            this = Scaling(x, y, z);
        }

        // Projects geometry from the light (w = 0: direction, w = 1: point) onto the plane.
        public void Shadow(Vector4 light, Plane plane)
        {
            float length = (float)Math.Sqrt(plane.A * plane.A + plane.B * plane.B + plane.C * plane.C);
            float[] p = { plane.A / length, plane.B / length, plane.C / length, plane.D / length };
            float[] l = { light.X, light.Y, light.Z, light.W };
            float dot = p[0] * l[0] + p[1] * l[1] + p[2] * l[2] + p[3] * l[3];
            float[,] m = new float[4, 4];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    m[i, j] = (i == j ? dot : 0) - p[i] * l[j];
                }
            }
            this = FromArray(m);
        }

        // Gauss-Jordan elimination with partial pivoting; a singular matrix is left unchanged.
        public void Invert()
        {
            double[,] a = new double[4, 8];
            float[,] source = ToArray(this);
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    a[i, j] = source[i, j];
                }
                a[i, i + 4] = 1;
            }
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int row = col + 1; row < 4; row++)
                {
                    if (Math.Abs(a[row, col]) > Math.Abs(a[pivot, col]))
                    {
                        pivot = row;
                    }
                }
                if (a[pivot, col] == 0)
                {
                    return;
                }
                for (int j = 0; j < 8; j++)
                {
                    double t = a[col, j];
                    a[col, j] = a[pivot, j];
                    a[pivot, j] = t;
                }
                double scale = a[col, col];
                for (int j = 0; j < 8; j++)
                {
                    a[col, j] /= scale;
                }
                for (int row = 0; row < 4; row++)
                {
                    double factor = a[row, col];
                    if (row != col && factor != 0)
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            a[row, j] -= factor * a[col, j];
                        }
                    }
                }
            }
            float[,] result = new float[4, 4];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    result[i, j] = (float)a[i, j + 4];
                }
            }
            this = FromArray(result);
        }

        public static Matrix operator *(Matrix left, Matrix right)
        {
            float[,] a = ToArray(left), b = ToArray(right), c = new float[4, 4];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    c[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
                }
            }
            return FromArray(c);
        }

        private static float[,] ToArray(Matrix m)
        {
            return new float[,]
            {
                { m.M11, m.M12, m.M13, m.M14 },
                { m.M21, m.M22, m.M23, m.M24 },
                { m.M31, m.M32, m.M33, m.M34 },
                { m.M41, m.M42, m.M43, m.M44 }
            };
        }

        private static Matrix FromArray(float[,] a)
        {
            return new Matrix
            {
                M11 = a[0, 0], M12 = a[0, 1], M13 = a[0, 2], M14 = a[0, 3],
                M21 = a[1, 0], M22 = a[1, 1], M23 = a[1, 2], M24 = a[1, 3],
                M31 = a[2, 0], M32 = a[2, 1], M33 = a[2, 2], M34 = a[2, 3],
                M41 = a[3, 0], M42 = a[3, 1], M43 = a[3, 2], M44 = a[3, 3]
            };
        }
    }

    // What a locked vertex buffer hands out: it takes the program's vertex data up to the locked size and keeps none of it.
    public class GraphicsStream : Stream
    {
        private readonly long length;
        private long position;

        internal GraphicsStream(long length)
        {
            this.length = length;
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => length;

        public override long Position
        {
            get { return position; }
            set { throw new NotSupportedException(); }
        }

        public void Write(Array value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            Advance((long)Marshal.SizeOf(value.GetType().GetElementType()) * value.Length);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            Advance(count);
        }

        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        private void Advance(long count)
        {
            if (position + count > length)
            {
                throw new InvalidOperationException("Write past the end of the locked buffer.");
            }
            position += count;
        }
    }

    public class DirectXException : Exception
    {
        public DirectXException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
