/*
 * Declares the nested types MainForm uses: modes for drawing video and particles, a particle that
 * moves and slows itself each step, enums for two other mode sets, and a Blast struct of angles,
 * timing and speed values.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.AudioVideoPlayback;

namespace DXPresentation
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		private enum VideoDrawMode
		{
			OFF,
			/// <summary>
			/// NONE is an alias of OFF, so both equal zero.
			/// </summary>
			NONE = OFF,
			TOTEXTURE,
			TOCONTROL
		}

		private enum ParticleMode
		{
			POINT,
			SMOKE,
			SPARK,
			POINT3
		}

		private class Particle
		{
			public Vector3 pos;
			public Vector3 vel;
			public int precount;
			public int life;
			public Color col;
			public ParticleMode mode;

			public Particle()
			{
				pos = new Vector3();
				vel = new Vector3();
				life = 60;
				precount = 0;
				mode = ParticleMode.POINT;
			}

			/// <summary>
			/// Adds velocity to position, then damps each velocity component by two percent, so an
			/// X velocity of 1.0 becomes 0.98 and then 0.9604.
			/// </summary>
			public void Drive()
			{
				pos += vel;
				vel.X *= 0.98f;
				vel.Y *= 0.98f;
				vel.Z *= 0.98f;
			}
		}

		private enum SS_MODE
		{
			NONE = 0,
			TEXT,
			IMAGE
		}

		private enum MouseModes
		{
			NONE = 0,
			PAINT
		}

		struct Blast
		{
			public float rx;
			public float rz;
			public float ry;
			public float t; // current time
			public float len; // length of time
			public float speed;
			public int waitTime;
		}
	}
}
