// Stand-in for Managed DirectX 1.1, namespace Microsoft.DirectX.Direct3D (core device part; this host has no Direct3D).
// Plain: the device, its render/texture/sampler states, lights, materials, textures and vertex buffers accept
// what they are given and draw nothing; Present shows nothing; the device never reports itself lost.
// Real: the viewport is the render control's client area, and the view/projection transforms keep what is set,
// so picking with Vector3.Unproject works.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    public class Device : IDisposable
    {
        private readonly Control renderWindow;

        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters)
        {
            this.renderWindow = renderWindow;
        }

        public event EventHandler DeviceReset;

        public RenderStateManager RenderState { get; } = new RenderStateManager();
        public TextureStateManagerCollection TextureState { get; } = new TextureStateManagerCollection();
        public SamplerStateManagerCollection SamplerState { get; } = new SamplerStateManagerCollection();
        public LightsCollection Lights { get; } = new LightsCollection();
        public Transforms Transform { get; } = new Transforms();
        public Material Material { get; set; }
        public VertexFormats VertexFormat { get; set; }

        public Viewport Viewport
        {
            get
            {
                Size size = renderWindow.ClientSize;
                return new Viewport { Width = size.Width, Height = size.Height, MinZ = 0, MaxZ = 1 };
            }
        }

        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
        }

        public void BeginScene()
        {
        }

        public void EndScene()
        {
        }

        public void Present()
        {
        }

        public void Present(Control overrideWindow)
        {
        }

        /// <summary>
        /// The matrix is dropped and Transform does not see it; on a real device SetTransform and
        /// the Transform properties set the same state.
        /// </summary>
        public void SetTransform(TransformType state, Matrix matrix)
        {
        }

        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes)
        {
        }

        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
        {
        }

        public void DrawUserPrimitives(PrimitiveType primitiveType, int primitiveCount, object vertexStreamZeroData)
        {
        }

        public void SetTexture(int stage, BaseTexture texture)
        {
        }

        public void SetTextureStageState(int stage, TextureStageStates state, int value)
        {
        }

        public bool CheckCooperativeLevel(out int result)
        {
            result = 0;
            return true;
        }

        public void Reset(params PresentParameters[] presentationParameters)
        {
            DeviceReset?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
        }
    }

    public class RenderStateManager
    {
        internal RenderStateManager()
        {
        }

        public Cull CullMode { get; set; }
        public bool PointSpriteEnable { get; set; }
        public bool PointScaleEnable { get; set; }
        public float PointSize { get; set; }
        public float PointScaleA { get; set; }
        public float PointScaleB { get; set; }
        public float PointScaleC { get; set; }
        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
        public bool ZBufferEnable { get; set; }
        public bool SpecularEnable { get; set; }
        public bool Lighting { get; set; }
        public bool NormalizeNormals { get; set; }
    }

    public class TextureStateManagerCollection
    {
        private readonly Dictionary<int, TextureStateManager> stages = new Dictionary<int, TextureStateManager>();

        internal TextureStateManagerCollection()
        {
        }

        public TextureStateManager this[int index]
        {
            get
            {
                TextureStateManager stage;
                if (!stages.TryGetValue(index, out stage))
                {
                    stages[index] = stage = new TextureStateManager();
                }
                return stage;
            }
        }
    }

    public class TextureStateManager
    {
        internal TextureStateManager()
        {
        }

        public TextureOperation ColorOperation { get; set; }
        public TextureArgument AlphaArgument1 { get; set; }
        public TextureOperation AlphaOperation { get; set; }
    }

    public class SamplerStateManagerCollection
    {
        private readonly Dictionary<int, SamplerStateManager> samplers = new Dictionary<int, SamplerStateManager>();

        internal SamplerStateManagerCollection()
        {
        }

        public SamplerStateManager this[int index]
        {
            get
            {
                SamplerStateManager sampler;
                if (!samplers.TryGetValue(index, out sampler))
                {
                    samplers[index] = sampler = new SamplerStateManager();
                }
                return sampler;
            }
        }
    }

    public class SamplerStateManager
    {
        internal SamplerStateManager()
        {
        }

        public TextureFilter MagFilter { get; set; }
        public TextureFilter MinFilter { get; set; }
    }

    public class LightsCollection
    {
        private readonly Dictionary<int, Light> lights = new Dictionary<int, Light>();

        internal LightsCollection()
        {
        }

        public Light this[int index]
        {
            get
            {
                Light light;
                if (!lights.TryGetValue(index, out light))
                {
                    lights[index] = light = new Light();
                }
                return light;
            }
        }
    }

    public class Light
    {
        internal Light()
        {
        }

        public LightType Type { get; set; }
        public float Range { get; set; }
        public Vector3 Direction { get; set; }
        public Vector3 Position { get; set; }
        public Color Diffuse { get; set; }
        public Color Ambient { get; set; }
        public Color Specular { get; set; }
        public bool Enabled { get; set; }
        public float Attenuation0 { get; set; }
        public float Attenuation1 { get; set; }
        public float Attenuation2 { get; set; }
        public float Falloff { get; set; }
        public float InnerConeAngle { get; set; }
        public float OuterConeAngle { get; set; }

        public void Update()
        {
        }
    }

    public class Transforms
    {
        internal Transforms()
        {
        }

        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
    }

    public struct Viewport
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float MinZ { get; set; }
        public float MaxZ { get; set; }
    }

    public struct Material
    {
        public Color Diffuse { get; set; }
        public Color Ambient { get; set; }
        public Color Specular { get; set; }
        public float SpecularSharpness { get; set; }
    }

    public class PresentParameters
    {
        public bool Windowed { get; set; }
        public IntPtr DeviceWindowHandle { get; set; }
        public Format BackBufferFormat { get; set; }
        public SwapEffect SwapEffect { get; set; }
        public int BackBufferCount { get; set; }
        public bool EnableAutoDepthStencil { get; set; }
        public DepthFormat AutoDepthStencilFormat { get; set; }
        public MultiSampleType MultiSample { get; set; }
        public int MultiSampleQuality { get; set; }
        public int FullScreenRefreshRateInHz { get; set; }
        public PresentInterval PresentationInterval { get; set; }
    }

    public class BaseTexture
    {
        internal BaseTexture()
        {
        }
    }

    public sealed class Texture : BaseTexture, IDisposable
    {
        internal Texture()
        {
        }

        public bool Disposed { get; private set; }

        public void Dispose()
        {
            Disposed = true;
        }
    }

    public sealed class VertexBuffer : IDisposable
    {
        private readonly int sizeInBytes;

        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool)
        {
            sizeInBytes = Marshal.SizeOf(typeVertexType) * numVerts;
        }

        public GraphicsStream Lock(int offsetToLock, int sizeToLock, LockFlags flags)
        {
            // Each lock gives a new stream, so bytes written here are not kept between locks,
            // unlike a real vertex buffer.
            return new GraphicsStream(sizeToLock == 0 ? sizeInBytes - offsetToLock : sizeToLock);
        }

        public void Unlock()
        {
        }

        public void Dispose()
        {
        }
    }

    public static class CustomVertex
    {
        public struct PositionNormalTextured
        {
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Normal | VertexFormats.Texture1;

            public float X;
            public float Y;
            public float Z;
            public float Nx;
            public float Ny;
            public float Nz;
            public float Tu;
            public float Tv;

            public Vector3 Position
            {
                get { return new Vector3(X, Y, Z); }
                set
                {
                    X = value.X;
                    Y = value.Y;
                    Z = value.Z;
                }
            }
        }

        public struct PositionColored
        {
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse;

            public float X;
            public float Y;
            public float Z;
            public int Color;
        }

        public struct TransformedColored
        {
            public const VertexFormats Format = VertexFormats.Transformed | VertexFormats.Diffuse;

            public float X;
            public float Y;
            public float Z;
            public float Rhw;
            public int Color;
        }
    }

    public class GraphicsException : DirectXException
    {
        public GraphicsException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    public class DeviceLostException : GraphicsException
    {
        public DeviceLostException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    public enum DeviceType
    {
        Hardware = 1,
        Reference = 2
    }

    [Flags]
    public enum CreateFlags
    {
        SoftwareVertexProcessing = 0x20,
        HardwareVertexProcessing = 0x40
    }

    public enum Format
    {
        Unknown = 0
    }

    public enum DepthFormat
    {
        D16 = 80
    }

    public enum SwapEffect
    {
        Discard = 1
    }

    public enum MultiSampleType
    {
        None = 0,
        FourSamples = 4
    }

    public enum PresentInterval
    {
        Default = 0
    }

    [Flags]
    public enum ClearFlags
    {
        Target = 1,
        ZBuffer = 2
    }

    public enum Cull
    {
        Clockwise = 2
    }

    public enum Blend
    {
        One = 2,
        SourceAlpha = 5,
        InvSourceAlpha = 6
    }

    public enum TextureOperation
    {
        Modulate = 4
    }

    public enum TextureArgument
    {
        TextureColor = 2
    }

    public enum TextureFilter
    {
        None = 0,
        Linear = 2
    }

    public enum LightType
    {
        Point = 1,
        Spot = 2,
        Directional = 3
    }

    public enum TransformType
    {
        World = 256
    }

    public enum PrimitiveType
    {
        PointList = 1,
        TriangleList = 4,
        TriangleStrip = 5,
        TriangleFan = 6
    }

    [Flags]
    public enum VertexFormats
    {
        Position = 0x2,
        Transformed = 0x4,
        Normal = 0x10,
        PositionNormal = 0x12,
        Diffuse = 0x40,
        Texture1 = 0x100
    }

    public enum Pool
    {
        Managed = 1
    }

    [Flags]
    public enum Usage
    {
        None = 0
    }

    [Flags]
    public enum LockFlags
    {
        None = 0
    }

    public enum TextureStageStates
    {
        TextureCoordinateIndex = 11
    }

    public enum TextureCoordinateIndex
    {
        SphereMap = 0x40000
    }
}
