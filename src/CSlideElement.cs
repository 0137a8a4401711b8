/*
 * Holds the settings of one slide of a presentation script as public fields with defaults,
 * together with the enums those fields take. It has no behaviour: whatever parses the script fills
 * the fields, and windows such as the slide navigator and the next-slide preview read text, label,
 * font and colours from it.
 */
using System;
using System.Collections;
using System.Drawing;

namespace DXPresentation
{
	//-----------------------------------------------------------------------------
	// Slide Element (one slide of the script)
	//-----------------------------------------------------------------------------
	public class CSlideElement
	{
		public enum TYPE
		{
			TYPE_TEXT,
			TYPE_IMAGE,
			TYPE_VIDEO,
			TYPE_VIDEO_USETEXTURE,
			TYPE_MESH,
			TYPE_WEB,
			TYPE_GOTO,
			TYPE_TOC,
			TYPE_EXECUTE,
			TYPE_LOAD,
		};
		/// <summary>
		/// NONE is set to 0 explicitly, so default(TREEMODE) and an unset field both mean NONE.
		/// </summary>
		public enum TREEMODE
		{
			NONE = 0,
			STARTTREE,
			TREE,
			ENDTREE,
		};
		public enum TextAligns { LEFT, CENTER, RIGHT };
		public enum BGMODE { NORMAL, STRETCH, TILE, CYLINDER, CYLINDER2, SPHERE, SPHERE2 };
		public enum MAPPINGMODE { NORMAL, SPHERE };
		public enum VideoRepeatModes { OFF, REPEAT, CONTINUE };
		public enum MeshRotMode { NONE, X, Y, Z };
		public enum CameraModes { LINEAR, SPLINE };
		public enum ALIGN
		{
			ALIGN_NONE,
			ALIGN_LEFT,
			ALIGN_CENTER,
			ALIGN_RIGHT,
			ALIGN_TOPLEFT,
			ALIGN_TOPCENTER,
			ALIGN_TOPRIGHT,
			ALIGN_BOTTOMLEFT,
			ALIGN_BOTTOMCENTER,
			ALIGN_BOTTOMRIGHT,
			ALIGN_SCREENCENTER,
		};
		// bit indices (IsEffectEnable) and bit masks (effect & ...)
		public enum E2_EFFECT
		{
			/// <summary>
			/// The first two members are bit indices, not masks; for example, index 4 corresponds
			/// to the mask 1 &lt;&lt; 4 = 16, and index 29 to the mask 1 &lt;&lt; 29.
			/// </summary>
			E_RANDOMIZE_CAM = 4,
			E_TEXT_POSITION_INTABLE = 29,
			E_INHERIT_TEXT_POSITION = 1 << 1,
			E_LEFT_POSITON = 1 << 7,
			E_POS_INTABLE = 1 << 8,
			E_LEFT_POSITON2 = 1 << 10,
			E_POS_INTABLE2 = 1 << 16,
			E_DELIVE_WORD = 1 << 20,
			E_APEAR_CHR_ORDER = 1 << 24,
			E_AS_DOWN_INSTEAD_OF_APEAR = 1 << 30,
			/// <summary>
			/// As an int, 1 &lt;&lt; 31 is int.MinValue, so effect &amp; (int)E_USE_FRESH_COLOR is
			/// negative when the bit is set; test the result with != 0, not with &gt; 0.
			/// </summary>
			E_USE_FRESH_COLOR = 1 << 31,
		};

		public TYPE type = TYPE.TYPE_TEXT;
		public string text = "";
		public int line;
		public string label = "";
		public string note = "";
		public TREEMODE treeMode = TREEMODE.NONE;
		/// <summary>
		/// treeDepth and parentIndex both start at -1, which is not a valid index, until a tree
		/// position is assigned.
		/// </summary>
		public int treeDepth = -1;
		public int parentIndex = -1;
		/// <summary>
		/// These are untyped ArrayLists, so every element read back must be cast.
		/// </summary>
		public ArrayList childrenIndex = new ArrayList();
		public ArrayList graf = new ArrayList();

		public float textHeight = 1.2f;
		public float pageWidth = 16.0f;
		public float textSpeed = 1;
		public float offsety;
		public TextAligns textAlign = TextAligns.LEFT;
		public Color color = Color.White;
		public Color color2 = Color.White;
		/// <summary>
		/// NextWindow uses bgcolor2, not bgcolor, as its label background.
		/// </summary>
		public Color bgcolor = Color.Black;
		public Color bgcolor2 = Color.Black;
		/// <summary>
		/// The name is resolved per instance at construction and depends on the fonts installed;
		/// NextWindow builds a 16-point Font from it.
		/// </summary>
		public string fontName = FontFamily.GenericSansSerif.Name;
		public bool fontBold;
		public string fontTextureName = "";
		public MAPPINGMODE mappingMode = MAPPINGMODE.NORMAL;
		/// <summary>
		/// Bit set that combines E2_EFFECT masks.
		/// </summary>
		public int effect;
		public int waitTime;
		public bool bilinearFilter = true;
		public Color montaColor = Color.Red;
		public Color montaBlockColor = Color.Gray;

		public string bgImageFile = "";
		public BGMODE bgMode = BGMODE.NORMAL;
		public Color bgImageColor = Color.White;
		public Color bgImageColor2 = Color.White;
		public int bgImageColorSpeed;

		public string headerText = "";
		public int headerSize = 20;
		public string headerFont = FontFamily.GenericSansSerif.Name;
		public Color headerColor = Color.White;
		public Color headerBgColor = Color.Black;
		public ALIGN headerAlign = ALIGN.ALIGN_TOPLEFT;
		public int subtextblink;
		public string footerImageFile = "";
		public ALIGN footerAlign = ALIGN.ALIGN_BOTTOMRIGHT;

		public int penSize = 3;
		public Color pencolor = Color.Red;
		public Color buttonColor = Color.SteelBlue;
		public Color visitedButtonColor = Color.Gray;
		public bool bVisited;

		public VideoRepeatModes videoRepeatMode = VideoRepeatModes.OFF;
		public string wavFileName = "";
		public string bgmFileName = "";
		public bool bgmRepeat;

		public string meshName = "";
		public string subMeshName = "";
		public MeshRotMode meshRotMode = MeshRotMode.NONE;
		public float meshRotSpeed;

		public CameraModes cameraMode = CameraModes.LINEAR;
		public float cameraMagCamPos = 1.0f;
		public float cameraMagLookAtPos = 1.0f;
		public float cameraTx;
		public float cameraTy;
		public float cameraTz;
		public float cameraOz;
		public bool isTimeKeeperStart;
	}
}
