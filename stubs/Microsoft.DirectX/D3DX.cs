// Stand-in for Managed DirectX 1.1, the D3DX part of namespace Microsoft.DirectX.Direct3D (this host has no Direct3D).
// Plain: sprites, lines, fonts, effects and meshes draw nothing; .x and .fx files are checked but not compiled or parsed.
// Real: meshes hold vertex and index arrays (boxes, cylinders, spheres, and text as one box per glyph's black box)
// that the program can lock and change, with ComputeNormals and Intersect computed on them; glyph metrics and
// DrawText rectangles are measured with System.Drawing; TextureLoader reads the image file's size with System.Drawing.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Text;

namespace Microsoft.DirectX.Direct3D
{
    using Vertex = CustomVertex.PositionNormalTextured;

    public sealed class Mesh : IDisposable
    {
        private readonly MeshFlags options;
        private readonly Vector3? boxSize;
        private Array vertices;
        private Array indices;

        private Mesh(Array vertices, Array indices, MeshFlags options, VertexFormats vertexFormat, Vector3? boxSize)
        {
            this.vertices = vertices;
            this.indices = indices;
            this.options = options;
            this.boxSize = boxSize;
            VertexFormat = vertexFormat;
        }

        public MeshOptions Options => new MeshOptions(options);
        public VertexFormats VertexFormat { get; }
        public int NumberVertices => vertices.Length;
        public int NumberFaces => indices.Length / 3;
        public bool Disposed { get; private set; }

        public static Mesh FromFile(string filename, MeshFlags options, Device device)
        {
            byte[] header = new byte[4];
            int read;
            try
            {
                using (FileStream stream = File.OpenRead(filename))
                {
                    read = stream.Read(header, 0, header.Length);
                }
            }
            catch (Exception e)
            {
                throw new Direct3DXException("Cannot read mesh file '" + filename + "'.", e);
            }
            if (Encoding.ASCII.GetString(header, 0, read) != "xof ")
            {
                throw new Direct3DXException("'" + filename + "' is not a DirectX .x file.");
            }
            // Only the four-byte "xof " header is checked, and the mesh comes back with no
            // vertices or faces; D3DX instead loads the geometry stored in the file.
            return new Mesh(new Vertex[0], new short[0], options, VertexFormats.PositionNormal, null);
        }

        // One box per glyph, spanning the glyph's black box and the extrusion depth; sizes are in ems of the font.
        public static Mesh TextFromFont(Device device, System.Drawing.Font font, string text, float deviation, float extrusion, out GlyphMetricsFloat[] glyphMetrics)
        {
            // deviation is never read; in D3DX it bounds how far the extruded outline may stray
            // from the glyph's curves.
            const float em = 256;
            FontFamily family = font.FontFamily;
            FontStyle style = font.Style;
            float baseline = em * family.GetCellAscent(style) / family.GetEmHeight(style);
            float penX = 0;
            MeshBuilder builder = new MeshBuilder();
            glyphMetrics = new GlyphMetricsFloat[text.Length];
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (System.Drawing.Font measureFont = new System.Drawing.Font(family, em, style, GraphicsUnit.Pixel))
            using (StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone())
            {
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                for (int i = 0; i < text.Length; i++)
                {
                    string glyph = text[i].ToString();
                    RectangleF ink = RectangleF.Empty;
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        path.AddString(glyph, family, (int)style, em, PointF.Empty, format);
                        if (path.PointCount > 0)
                        {
                            ink = path.GetBounds();
                        }
                    }
                    glyphMetrics[i].CellIncX = graphics.MeasureString(glyph, measureFont, PointF.Empty, format).Width / em;
                    glyphMetrics[i].BlackBoxX = ink.Width / em;
                    glyphMetrics[i].BlackBoxY = ink.Height / em;
                    if (ink.Width > 0 && ink.Height > 0)
                    {
                        builder.AddBox(
                            new Vector3(penX + ink.Left / em, (baseline - ink.Bottom) / em, 0),
                            new Vector3(penX + ink.Right / em, (baseline - ink.Top) / em, extrusion));
                    }
                    penX += glyphMetrics[i].CellIncX;
                }
            }
            return builder.ToMesh(MeshFlags.Managed, null);
        }

        public static Mesh Box(Device device, float width, float height, float depth)
        {
            Vector3 half = new Vector3(width / 2, height / 2, depth / 2);
            MeshBuilder builder = new MeshBuilder();
            builder.AddBox(new Vector3() - half, half);
            return builder.ToMesh(MeshFlags.Managed, half);
        }

        // Side of a (possibly conical) cylinder along the Z axis, centred at the origin.
        public static Mesh Cylinder(Device device, float radius1, float radius2, float length, int slices, int stacks)
        {
            if (slices < 3 || stacks < 1)
            {
                throw new ArgumentOutOfRangeException(slices < 3 ? nameof(slices) : nameof(stacks));
            }
            // No end caps are built, while the D3DX cylinder also closes both ends, so vertex and
            // face counts differ from the real mesh.
            MeshBuilder builder = new MeshBuilder();
            float slope = (radius1 - radius2) / length;
            for (int k = 0; k <= stacks; k++)
            {
                float f = (float)k / stacks;
                float radius = radius1 + (radius2 - radius1) * f;
                for (int i = 0; i < slices; i++)
                {
                    double angle = 2 * Math.PI * i / slices;
                    float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
                    builder.Add(new Vector3(radius * c, radius * s, length * (f - 0.5f)), Vector3.Normalize(new Vector3(c, s, slope)), (float)i / slices, f);
                }
            }
            builder.AddBands(0, slices, stacks);
            return builder.ToMesh(MeshFlags.Managed, null);
        }

        // Sphere around the origin with its poles on the Z axis.
        public static Mesh Sphere(Device device, float radius, int slices, int stacks)
        {
            if (slices < 3 || stacks < 2)
            {
                throw new ArgumentOutOfRangeException(slices < 3 ? nameof(slices) : nameof(stacks));
            }
            MeshBuilder builder = new MeshBuilder();
            int bottom = builder.Add(new Vector3(0, 0, -radius), new Vector3(0, 0, -1), 0, 1);
            for (int k = 1; k < stacks; k++)
            {
                double theta = Math.PI * k / stacks;
                float z = (float)-Math.Cos(theta), ring = (float)Math.Sin(theta);
                for (int i = 0; i < slices; i++)
                {
                    double angle = 2 * Math.PI * i / slices;
                    Vector3 normal = new Vector3(ring * (float)Math.Cos(angle), ring * (float)Math.Sin(angle), z);
                    builder.Add(normal * radius, normal, (float)i / slices, 1 - (float)k / stacks);
                }
            }
            int top = builder.Add(new Vector3(0, 0, radius), new Vector3(0, 0, 1), 0, 0);
            int last = 1 + (stacks - 2) * slices;
            for (int i = 0; i < slices; i++)
            {
                builder.AddTriangle(bottom, 1 + (i + 1) % slices, 1 + i);
                builder.AddTriangle(last + i, last + (i + 1) % slices, top);
            }
            builder.AddBands(1, slices, stacks - 2);
            return builder.ToMesh(MeshFlags.Managed, null);
        }

        public Mesh Clone(MeshFlags options, VertexFormats vertexFormat, Device device)
        {
            // The arrays keep their element type whatever vertexFormat asks for, while a D3DX
            // clone converts the vertices to the new format.
            return new Mesh((Array)vertices.Clone(), (Array)indices.Clone(), options, vertexFormat, boxSize);
        }

        public void Dispose()
        {
            Disposed = true;
        }

        public void DrawSubset(int attributeID)
        {
        }

        // Each vertex gets the normalized sum of the normals of the faces that use it (front faces are clockwise).
        public void ComputeNormals()
        {
            Vertex[] v = vertices as Vertex[];
            if (v == null)
            {
                return;
            }
            int[] index = (int[])Convert(indices, typeof(int), indices.Length);
            Vector3[] sums = new Vector3[v.Length];
            for (int f = 0; f + 2 < index.Length; f += 3)
            {
                int a = index[f], b = index[f + 1], c = index[f + 2];
                Vector3 normal = Vector3.Cross(v[b].Position - v[a].Position, v[c].Position - v[a].Position);
                sums[a] += normal;
                sums[b] += normal;
                sums[c] += normal;
            }
            for (int i = 0; i < v.Length; i++)
            {
                Vector3 n = Vector3.Normalize(sums[i]);
                v[i].Nx = n.X;
                v[i].Ny = n.Y;
                v[i].Nz = n.Z;
            }
        }

        // Ray in the mesh's own space; hits behind the ray origin do not count.
        public bool Intersect(Vector3 rayPos, Vector3 rayDir)
        {
            return boxSize.HasValue ? IntersectBox(boxSize.Value, rayPos, rayDir) : IntersectTriangles(rayPos, rayDir);
        }

        // The array is kept between locks, so what the program writes into it stays in the mesh.
        public Array LockVertexBuffer(Type typeVertex, LockFlags flags, params int[] ranks)
        {
            int count = ranks != null && ranks.Length > 0 ? ranks[0] : vertices.Length;
            if (vertices.GetType().GetElementType() != typeVertex || vertices.Length != count)
            {
                vertices = Convert(vertices, typeVertex, count);
            }
            return vertices;
        }

        public void UnlockVertexBuffer()
        {
        }

        public Array LockIndexBuffer(Type typeIndex, LockFlags flags, params int[] ranks)
        {
            int count = ranks != null && ranks.Length > 0 ? ranks[0] : indices.Length;
            if (indices.GetType().GetElementType() != typeIndex || indices.Length != count)
            {
                indices = Convert(indices, typeIndex, count);
            }
            return indices;
        }

        public void UnlockIndexBuffer()
        {
        }

        private static bool IntersectBox(Vector3 half, Vector3 origin, Vector3 direction)
        {
            float[] o = { origin.X, origin.Y, origin.Z };
            float[] d = { direction.X, direction.Y, direction.Z };
            float[] h = { half.X, half.Y, half.Z };
            float near = 0, far = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                if (d[axis] == 0)
                {
                    if (Math.Abs(o[axis]) > h[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-h[axis] - o[axis]) / d[axis], t2 = (h[axis] - o[axis]) / d[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            return true;
        }

        private bool IntersectTriangles(Vector3 origin, Vector3 direction)
        {
            Vertex[] v = (Vertex[])Convert(vertices, typeof(Vertex), vertices.Length);
            int[] index = (int[])Convert(indices, typeof(int), indices.Length);
            for (int f = 0; f + 2 < index.Length; f += 3)
            {
                Vector3 p0 = v[index[f]].Position;
                Vector3 e1 = v[index[f + 1]].Position - p0, e2 = v[index[f + 2]].Position - p0;
                Vector3 p = Vector3.Cross(direction, e2);
                float det = Vector3.Dot(e1, p);
                if (det == 0)
                {
                    continue;
                }
                Vector3 s = origin - p0;
                float u = Vector3.Dot(s, p) / det;
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(direction, q) / det;
                if (u >= 0 && w >= 0 && u + w <= 1 && Vector3.Dot(e2, q) / det >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        // Copies into an array of another element type or length: numbers widen, structs copy their same-named fields.
        private static Array Convert(Array source, Type type, int count)
        {
            Array result = Array.CreateInstance(type, count);
            int n = Math.Min(count, source.Length);
            Type sourceType = source.GetType().GetElementType();
            if (sourceType == type || type.IsPrimitive)
            {
                Array.Copy(source, result, n);
                return result;
            }
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < n; i++)
            {
                object from = source.GetValue(i), to = result.GetValue(i);
                foreach (FieldInfo field in fields)
                {
                    FieldInfo match = sourceType.GetField(field.Name, BindingFlags.Public | BindingFlags.Instance);
                    if (match != null && match.FieldType == field.FieldType)
                    {
                        field.SetValue(to, match.GetValue(from));
                    }
                }
                result.SetValue(to, i);
            }
            return result;
        }

        private sealed class MeshBuilder
        {
            private readonly List<Vertex> vertices = new List<Vertex>();
            private readonly List<short> indices = new List<short>();

            public int Add(Vector3 position, Vector3 normal, float tu, float tv)
            {
                vertices.Add(new Vertex { Position = position, Nx = normal.X, Ny = normal.Y, Nz = normal.Z, Tu = tu, Tv = tv });
                return vertices.Count - 1;
            }

            public void AddTriangle(int a, int b, int c)
            {
                indices.Add((short)a);
                indices.Add((short)b);
                indices.Add((short)c);
            }

            // Quads between consecutive rings of `slices` vertices, starting at vertex `first`.
            public void AddBands(int first, int slices, int bands)
            {
                for (int k = 0; k < bands; k++)
                {
                    for (int i = 0; i < slices; i++)
                    {
                        int a = first + k * slices + i, b = first + k * slices + (i + 1) % slices;
                        AddTriangle(a, b + slices, a + slices);
                        AddTriangle(a, b, b + slices);
                    }
                }
            }

            // Axis-aligned box, four vertices per side so each side has its own normal.
            public void AddBox(Vector3 min, Vector3 max)
            {
                Vector3 center = (min + max) * 0.5f, half = (max - min) * 0.5f;
                Vector3[] normals = { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, -1, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1) };
                foreach (Vector3 n in normals)
                {
                    Vector3 u = n.X != 0 ? new Vector3(0, 1, 0) : n.Y != 0 ? new Vector3(0, 0, 1) : new Vector3(1, 0, 0);
                    Vector3 v = Vector3.Cross(n, u);
                    int first = vertices.Count;
                    for (int k = 0; k < 4; k++)
                    {
                        float s = k < 2 ? -1 : 1, t = k == 1 || k == 2 ? 1 : -1;
                        Vector3 corner = n + u * s + v * t;
                        Add(new Vector3(center.X + corner.X * half.X, center.Y + corner.Y * half.Y, center.Z + corner.Z * half.Z), n, (s + 1) / 2, (1 - t) / 2);
                    }
                    AddTriangle(first, first + 2, first + 1);
                    AddTriangle(first, first + 3, first + 2);
                }
            }

            public Mesh ToMesh(MeshFlags options, Vector3? boxSize)
            {
                if (vertices.Count > short.MaxValue)
                {
                    throw new InvalidOperationException("Too many vertices for 16-bit indices.");
                }
                return new Mesh(vertices.ToArray(), indices.ToArray(), options, VertexFormats.PositionNormal, boxSize);
            }
        }
    }

    public sealed class MeshOptions
    {
        internal MeshOptions(MeshFlags value)
        {
            Value = value;
        }

        public MeshFlags Value { get; }
    }

    public struct GlyphMetricsFloat
    {
        public float BlackBoxX { get; set; }
        public float BlackBoxY { get; set; }
        public float CellIncX { get; set; }
    }

    public sealed class Font : IDisposable
    {
        private readonly System.Drawing.Font font;
        private readonly Bitmap bitmap = new Bitmap(1, 1);
        private readonly Graphics graphics;
        private readonly StringFormat stringFormat = (StringFormat)StringFormat.GenericTypographic.Clone();

        // FontDescription.Height is the cell height in pixels (negative: the em height), as in a Windows LOGFONT.
        public Font(Device device, FontDescription description)
        {
            FontFamily family = FontFamily.GenericSansSerif;
            if (!string.IsNullOrEmpty(description.FaceName))
            {
                try
                {
                    family = new FontFamily(description.FaceName);
                }
                catch (ArgumentException)
                {
                }
            }
            FontStyle style = (int)description.Weight >= 600 && family.IsStyleAvailable(FontStyle.Bold) ? FontStyle.Bold : FontStyle.Regular;
            float em = description.Height < 0
                ? -description.Height
                : description.Height * family.GetEmHeight(style) / (float)(family.GetCellAscent(style) + family.GetCellDescent(style));
            font = new System.Drawing.Font(family, Math.Max(1, em), style, GraphicsUnit.Pixel);
            graphics = Graphics.FromImage(bitmap);
            stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
        }

        public int DrawText(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color color)
        {
            return DrawText(sprite, text, ref rect, format, color);
        }

        // Draws nothing; measures the text, returns its height and, with CalculateRect, sets rect's size.
        public int DrawText(Sprite sprite, string text, ref Rectangle rect, DrawTextFormat format, Color color)
        {
            string measured = text ?? string.Empty;
            if ((format & DrawTextFormat.SingleLine) != 0)
            {
                measured = measured.Replace("\r", string.Empty).Replace('\n', ' ');
            }
            SizeF size = graphics.MeasureString(measured, font, PointF.Empty, stringFormat);
            int height = (int)Math.Ceiling(size.Height);
            if ((format & DrawTextFormat.CalculateRect) != 0)
            {
                rect.Width = (int)Math.Ceiling(size.Width);
                rect.Height = height;
            }
            return height;
        }

        public int DrawText(Sprite sprite, string text, int x, int y, Color color)
        {
            Rectangle rect = new Rectangle(x, y, 0, 0);
            return DrawText(sprite, text, ref rect, DrawTextFormat.None, color);
        }

        public void Dispose()
        {
            graphics.Dispose();
            bitmap.Dispose();
            font.Dispose();
            stringFormat.Dispose();
        }
    }

    public struct FontDescription
    {
        public int Height { get; set; }
        public FontWeight Weight { get; set; }
        public string FaceName { get; set; }
        public CharacterSet CharSet { get; set; }
    }

    public class Sprite
    {
        public Sprite(Device device)
        {
        }

        public void Begin(SpriteFlags flags)
        {
        }

        public void Draw2D(Texture srcTexture, Rectangle srcRectangle, Rectangle destinationRectangle, Point position, Color color)
        {
        }

        public void End()
        {
        }

        public void Dispose()
        {
        }
    }

    public class Line
    {
        public Line(Device device)
        {
        }

        public bool Antialias { get; set; }
        public int Pattern { get; set; }
        public float PatternScale { get; set; }
        public float Width { get; set; }

        public void Begin()
        {
        }

        public void Draw(Vector2[] vertexList, Color color)
        {
        }

        public void End()
        {
        }

        public void Dispose()
        {
        }
    }

    public sealed class Effect
    {
        private Effect()
        {
        }

        public EffectHandle Technique { get; set; }

        // Nothing is compiled: a missing file gives null and an error text, an existing one an Effect.
        public static Effect FromFile(Device device, string sourceDataFile, Include includeFile, ShaderFlags flags, EffectPool pool, out string compilationErrors)
        {
            if (!File.Exists(sourceDataFile))
            {
                compilationErrors = sourceDataFile + ": file not found.";
                return null;
            }
            compilationErrors = string.Empty;
            return new Effect();
        }
    }

    public sealed class EffectHandle
    {
        private EffectHandle()
        {
        }

        public static implicit operator EffectHandle(string name)
        {
            return new EffectHandle();
        }
    }

    public class Include
    {
    }

    public class EffectPool
    {
    }

    public static class Geometry
    {
        public static float DegreeToRadian(float degree)
        {
            return (float)(degree * Math.PI / 180);
        }
    }

    public static class TextureLoader
    {
        public static Texture FromFile(Device device, string srcFile)
        {
            ReadImageSize(srcFile);
            return new Texture();
        }

        public static Texture FromFile(Device device, string srcFile, int width, int height, int mipLevels, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            ReadImageSize(srcFile);
            return new Texture();
        }

        public static ImageInformation ImageInformationFromFile(string srcFile)
        {
            Size size = ReadImageSize(srcFile);
            return new ImageInformation { Width = size.Width, Height = size.Height };
        }

        private static Size ReadImageSize(string srcFile)
        {
            try
            {
                using (FileStream stream = File.OpenRead(srcFile))
                using (Image image = Image.FromStream(stream, false, false))
                {
                    return image.Size;
                }
            }
            catch (Exception e)
            {
                throw new Direct3DXException("Cannot read image file '" + srcFile + "'.", e);
            }
        }
    }

    public struct ImageInformation
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class Direct3DXException : DirectXException
    {
        public Direct3DXException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    [Flags]
    public enum Filter
    {
        None = 1,
        Linear = 3
    }

    [Flags]
    public enum MeshFlags
    {
        Managed = 0x220
    }

    [Flags]
    public enum SpriteFlags
    {
        AlphaBlend = 16
    }

    [Flags]
    public enum DrawTextFormat
    {
        None = 0,
        Center = 1,
        Right = 2,
        VerticalCenter = 4,
        SingleLine = 0x20,
        CalculateRect = 0x400
    }

    public enum FontWeight
    {
        Normal = 400,
        Heavy = 900
    }

    public enum CharacterSet
    {
        Ansi = 0,
        Default = 1,
        ShiftJIS = 128
    }

    [Flags]
    public enum ShaderFlags
    {
        None = 0
    }
}
