/*
 * Parses a slide script into an ordered list of CSlideElement records and answers page queries
 * about that list. DoLoad reads the file line by line into one working element that dot-commands
 * change. Text lines and media commands pass that element to AddSlide, which appends a copy, so
 * each slide inherits the settings in force when it was added. After reading, two passes over the
 * list mark tree blocks and link parent and child indices. UpdateTheIndexText then fills the
 * caller's index, and ShowError reports problems collected through AddError. The page getters,
 * InsertTextSlide and DoOffsetTreeButtonIndex read SlideList, so DoLoad must run first.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;


namespace DXPresentation
{
    //-----------------------------------------------------------------------------
    // Slide Parser
    //-----------------------------------------------------------------------------
    internal class CSlide
    {
        /// <summary>
        /// Slides in script order. A slide's position is its page number, and parentIndex and
        /// childrenIndex values refer to these positions. Each DoLoad creates it anew.
        /// </summary>
        private ArrayList SlideList;
        /// <summary>
        /// Script-wide setting from .fullscreen; the last such command in the script wins. Reset to
        /// OFF at the start of each DoLoad.
        /// </summary>
        private FullScreenModes fullScreenModes;
        /// <summary>
        /// True when the script's last .navigationbar command had the argument "off"; any other
        /// argument, or none, clears it.
        /// </summary>
        private bool bIsExistHideNavigationBar;
        /// <summary>
        /// Set by GetEffectBit whenever an effect name begins with "fx", whether that command turns
        /// the effect on or off; reset per load.
        /// </summary>
        private bool bHasExistFxEffect;
        /// <summary>
        /// Value of .mirrorwait, returned by GetMirrorWait. Unlike the flags above, DoLoad does not
        /// reset it, so a value from a previously loaded script stays until a new .mirrorwait
        /// replaces it.
        /// </summary>
        private int skipCounter;
        /// <summary>
        /// Value of .settimekeeper, returned by GetTimekeeperMinutes; like skipCounter it is not
        /// reset between loads.
        /// </summary>
        private int timekeeperMinutes;
        /// <summary>
        /// Chosen by .fullscreen: "on" or "primary" gives PRIMARY, "auto" gives AUTO, "mirror" or
        /// "secondary" gives MIRROR, and anything else gives OFF.
        /// </summary>
        public enum FullScreenModes
        {
            AUTO,
            OFF,
            PRIMARY,
            MIRROR,
        };
		/// <summary>
		/// Created lazily by AddError and recreated when the user has closed and disposed it, so
		/// errors are never added to a disposed form.
		/// </summary>
		private ErrorWin errorWin;
        //----------------------------------------
        // GET SPECIFIED STATUS
        //----------------------------------------
        public FullScreenModes getFullScreenModes()
        {
            return fullScreenModes;
        }
		
		// Constructor
		public CSlide()
		{
            fullScreenModes = FullScreenModes.OFF;
            bIsExistHideNavigationBar = false;
            // These two defaults apply only until a script sets .mirrorwait or .settimekeeper;
            // later loads do not restore them.
            skipCounter = 4;
            timekeeperMinutes = 5;
            bHasExistFxEffect = false;
		}
        //-----------------------------------------------------------------------------
        // Name : HasFxEffect()
        // DESC : check has the FxEffect
        //-----------------------------------------------------------------------------
        public bool HasFxEffect()
        {
            return bHasExistFxEffect;
        }
        //----------------------------------------
        // DO ERROR 
        //----------------------------------------
		private void AddError(string fileName, int lineNumber, string message, string contents) 
		{
			// The window may have been closed since the last error, so a disposed instance is
			// replaced rather than reused.
			if ( errorWin == null || errorWin.IsDisposed ){
				errorWin = new ErrorWin();
			}
			errorWin.Add(fileName, lineNumber, message, contents);
		}

		private void ClearError() 
		{
			// With no live error window there is nothing to clear.
			if ( errorWin == null || errorWin.IsDisposed ){
				return;
			}
			errorWin.Clear();
		}
		public void ShowError()
		{
			if ( errorWin == null || errorWin.IsDisposed ){
				return;
			}
			// A window left over from an earlier load that collected no new errors is hidden
			// rather than shown, because ClearError emptied it at the start of DoLoad.
			if (errorWin.GetErrorCounts()==0) {
                errorWin.Hide();
				return;
			}
			errorWin.Show();
			errorWin.BringToFront();
		}
		//----------------------------------------
		// Load and Parse Program
		//----------------------------------------
		public bool DoLoad( ref string name, ArrayList indexArray)
		{
			// スライドリスト初期化
			StreamReader sr = new StreamReader( name,taldeviaLanguage.GetEncoding());
			// DoLoad returns true whenever it finishes. A file that can't be opened throws from
			// the StreamReader constructor above before any state is reset.
			string line;
			// Script-level flags are reset per load so an earlier script's .fullscreen,
			// .navigationbar or fx effects don't carry over.
			fullScreenModes = FullScreenModes.OFF;
            bIsExistHideNavigationBar = false;
            bHasExistFxEffect = false;
			SlideList = new ArrayList();
			// Working element: every command mutates it, and AddSlide snapshots it. Its properties
			// persist from slide to slide until a command changes them. The exceptions are label,
			// note and isTimeKeeperStart, which AddSlide clears after each slide.
			CSlideElement e = new CSlideElement();
			ClearError();
			int currentLineNumber = 0;
			while ((line = sr.ReadLine()) != null)
			{
				currentLineNumber++;
				// e.line records the slide's first physical line; continuation lines read further
				// down advance the counter but not e.line.
				e.line = currentLineNumber;
				// Indentation is measured only inside a .begintree block. Each leading space or
				// tab counts as one level, so "  Topic" and "\t\tTopic" both get depth 2. Outside
				// a tree the depth is -1, which DoOffsetTreeButtonIndex uses to skip the slide.
				if ( e.treeMode == CSlideElement.TREEMODE.STARTTREE ) {
					e.treeDepth = 0;
					for ( int i = 0 ; i < line.Length ; i++ ) {
						if ( line[i] == ' ' ) {
							e.treeDepth++;
						}
						else if (line[i] == '\t' ) {
							e.treeDepth++;
						}
						else {
							break;
						}
					}
				}
				else {
					e.treeDepth = -1;
				}

				// Trimming after the depth count keeps indentation out of the slide text and lets
				// whitespace-only lines be skipped as blank.
				line = line.Trim(); 
				if ( line == "" )
					continue;
				//-----------------------------------------------------------------------------
				// コメントは「#」とする
				//-----------------------------------------------------------------------------
				if ( line.StartsWith("#") ) {
					continue;
				}
				//-----------------------------------------------------------------------------
				if ( line.StartsWith(".")) {
					// Lines beginning with '.' are commands. The try wraps the whole line. When
					// one command throws, for example Single.Parse on a missing or non-numeric
					// argument, the earlier commands on that line stay applied, the rest are
					// skipped, and the whole line is reported.
					try {
						// Every ';' splits the line, including one inside a file name or note
						// text, so such text cannot contain a semicolon.
						char[] lineSeparator = { ';' };
						//-----------------------------------------------------------------------------
						// 複数コマンド処理開始
						// コマンド文字列をセミコロンで分割して複数コマンドに対応
						//-----------------------------------------------------------------------------
						foreach( string lineLiteral in line.Split(lineSeparator))  
						{
							string lineLiteralTrim = lineLiteral.Trim();
							char[] separator = {' ', '\t' };
							//-----------------------------------------------------------------------------
							// 各単語の分割とトリム
							//-----------------------------------------------------------------------------
							string[] words = lineLiteralTrim.Split(separator, StringSplitOptions.RemoveEmptyEntries); 
							// Empty segments, as produced by a trailing ';', are skipped.
							string commandWord = words.Length == 0 ? "" : words[0];
							if ( commandWord.Length == 0 ) 
								continue;
							// Only the first segment needs the leading '.', so ".w; textheight 2"
							// runs .w and then .textheight 2.
							if ( commandWord[0] != '.' ) {
								commandWord = "." + commandWord;
							}
							//-----------------------------------------------------------------------------
							// 各単語の取得
							//-----------------------------------------------------------------------------
							string word1 = "";
							string word2 = "";
							string word3 = "";
							string word4 = "";
							// word1 to word4 are filled only when the command has one to four
							// arguments. With five or more arguments no case matches and all four
							// stay empty, so only commands that read restWords still see their
							// arguments.
							switch (words.GetLength(0)) {
								case 2:
									word1 = words[1];
									break;
								case 3:
									word1 = words[1];
									word2 = words[2];
									break;
								case 4:
									word1 = words[1];
									word2 = words[2];
									word3 = words[3];
									break;
								case 5:
									word1 = words[1];
									word2 = words[2];
									word3 = words[3];
									word4 = words[4];
									break;
								case 1:
									break;
							}
							//-----------------------------------------------------------------------------
							// 分割されていた２番目以降の単語をつなげる
							//-----------------------------------------------------------------------------
							string restWords="";
							// restWords rejoins all arguments with single spaces, so a run of
							// spaces or tabs inside a file name becomes one space; it keeps the
							// script's case.
							for ( int i = 1 ; i < words.GetLength(0) ; i++ ) {
								restWords = restWords + words[i] + " ";
							}
							restWords = restWords.Trim();
							//-----------------------------------------------------------------------------
							// 小文字に変換
							//-----------------------------------------------------------------------------
							commandWord = commandWord.ToLower(); 
							word1 = word1.ToLower();
							word2 = word2.ToLower();
							//-----------------------------------------------------------------------------
							// コマンド文字列毎に分岐
							//-----------------------------------------------------------------------------
							if (commandWord == ".color"){
								e.color2 = e.color = color2color(word1);
							}
							else if ( commandWord == ".bgcolor") {
								e.bgcolor = e.bgcolor2 = color2color(word1);
							}
							else if ( commandWord == ".gbgcolor") {
								e.bgcolor = color2color(word1);
								e.bgcolor2 = color2color(word2);
							}
							else if ( commandWord == ".w" ) {
								// .w and .b set color but leave color2 untouched, so a later .s
								// swap moves the old color2 into bgcolor2.
								e.color = Color.Black;
								e.bgcolor = e.bgcolor2 = Color.White;
							}
							else if ( commandWord == ".b" ) {
								e.color = Color.White;
								e.bgcolor = e.bgcolor2 = Color.Black;
							}
							else if ( commandWord == ".font" ) {
								e.fontName = restWords;
							}
							else if ( commandWord == ".fontbold" ) {
								e.fontBold = onoroff(word1);
							}
							else if ( commandWord == ".s" || commandWord == ".swapcolor") {
								Color tmpColor;
								Color tmpColor2;
								// Swaps the text color pair with the background pair, so running
								// .s twice restores the original colors.
								tmpColor = e.color;
								tmpColor2 = e.color2;
								e.color = e.bgcolor;
								e.color2 = e.bgcolor2;
								e.bgcolor = tmpColor;
								e.bgcolor2 = tmpColor2;
							}
							else if ( commandWord == ".note" || commandWord == ".n") {
								// Like .label, a note applies only to the next slide added,
								// because AddSlide clears it afterwards.
								e.note = restWords;
							}
							else if ( commandWord == ".offsety") {
								// Negative offsets are clamped, so ".offsety -3" stores 0.
								e.offsety = Single.Parse(word1);
								if ( e.offsety < 0.0f ) {
									e.offsety = 0.0f;
								}
                            } 
                            else if (commandWord == ".settimekeeper")
                            {
                                // TIMEKEEPER設定
                                this.timekeeperMinutes = int.Parse(word1);
                            }
                            else if (commandWord == ".starttimekeeper")
                            {
                                // TIMEKEEPER STARTフラグ設定
                                e.isTimeKeeperStart = true;
                            }
                            else if ( commandWord == ".pagewidth" ) {
								e.pageWidth = Single.Parse(word1);
							}
							else if ( commandWord == ".textalign" ) {
								// Anything other than "center" or "right", including no argument,
								// means left.
								if ( word1 == "center" )
									e.textAlign = CSlideElement.TextAligns.CENTER;
								else if ( word1 == "right" )
									e.textAlign = CSlideElement.TextAligns.RIGHT;
								else 
									e.textAlign = CSlideElement.TextAligns.LEFT;
							}
							//-----------------------------------------------------------------------------
							// 基本のテキストサイズ
							//-----------------------------------------------------------------------------
							else if ( commandWord == ".textheight" ) {
								e.textHeight = Single.Parse(word1);
							}
							else if (commandWord == ".begintree") {
								// .begintree only switches on indentation counting for the
								// following lines; the tree structure itself is built after the
								// whole file is read.
								e.treeMode = CSlideElement.TREEMODE.STARTTREE;
							}
							else if (commandWord == ".endtree") {
								e.treeMode = CSlideElement.TREEMODE.NONE;
							}
							else if ( commandWord == ".bgimage" ) {
								// Relative paths are checked against the process's current
								// directory. A missing file is reported and clears the background
								// image, so the slide does not keep an earlier one.
								if ( File.Exists(restWords)){
									e.bgImageFile = restWords;
								}
								else {
									AddError( name, currentLineNumber, "bgimage is not exists", restWords);
									e.bgImageFile = "";
								}
							}
							else if ( commandWord == ".nobgimage" ) {
								e.bgImageFile = "";
							}
							else if ( commandWord == ".bgimagecolor" ) {
								// One color sets both bgImageColor values, and two set them
								// separately. A third argument also sets bgImageColorSpeed. Any
								// other argument count leaves all three unchanged.
								if ( words.GetLength(0)==2){
									e.bgImageColor = e.bgImageColor2 = color2color(word1);
								}
								else if ( words.GetLength(0)==3){
									e.bgImageColor = color2color(word1);
									e.bgImageColor2 = color2color(word2);
								}
								else if ( words.GetLength(0)==4){
									e.bgImageColor = color2color(word1);
									e.bgImageColor2 = color2color(word2);
									e.bgImageColorSpeed = Int32.Parse(word3);
								}
							}
							else if ( commandWord == ".header" || commandWord == ".subtext")  {
								e.headerText = restWords;
							}
							else if ( commandWord == ".noheader" || commandWord == ".nosubtext")  {
								e.headerText = "";
							}
							else if ( commandWord == ".headerattr" || commandWord == ".subtextattr")  {
								// Arguments are size, alignment, text color and background color,
								// in that order. Sizes at or below 5 become 5, and unknown
								// alignments fall back to center through align2align.
								e.headerSize = Int32.Parse(word1);
								if ( e.headerSize <= 5 ) {
									e.headerSize = 5;
								}
								e.headerAlign = align2align(word2);
								e.headerColor = color2color(word3);
								e.headerBgColor = color2color(word4);
							}
							else if ( commandWord == ".headerfont" || commandWord == ".subtextfont")  {
								e.headerFont = restWords;
							}
							else if ( commandWord == ".footeralign" || commandWord == ".subimagepos" ) {
								e.footerAlign = align2align(word1);
							}
							else if ( commandWord == ".footerimage" || commandWord == ".subimage"){
								if ( File.Exists(restWords) ){
									e.footerImageFile = restWords;
								}
								else {
									AddError( name, currentLineNumber, "subimage is not exists", restWords); 
									e.footerImageFile = "";
								}
							}
							else if ( commandWord == ".subtextblink" ) {
								e.subtextblink = Int32.Parse(word1);
							}
							else if ( commandWord == ".nofooter" || commandWord == ".nosubimage")  {
								e.footerImageFile = "";
							}
							else if ( commandWord == ".fontratio" ) {
							}
							else if ( commandWord == ".montacolor" ) {
								e.montaColor = color2color(word1);
							}
							else if ( commandWord == ".montablockcolor" ) {
								e.montaBlockColor = color2color(word1);
							}
							else if ( commandWord == ".capimage" || commandWord == ".capfontsize" ) {
							}
							else if ( commandWord == ".fullscreen" ) {
								// Unrecognized values, and a missing value, select OFF. This
								// setting belongs to the whole script and is read through
								// getFullScreenModes, not stored on the current slide.
								if (word1=="on" || word1 == "primary")
									fullScreenModes = FullScreenModes.PRIMARY;
								else if (word1 == "auto")
									fullScreenModes = FullScreenModes.AUTO;
								else if (word1 == "mirror" || word1 == "secondary" )
									fullScreenModes = FullScreenModes.MIRROR;
								else if (word1 == "off")
									fullScreenModes = FullScreenModes.OFF;
								else 
									fullScreenModes = FullScreenModes.OFF;
							}
							else if ( commandWord == ".navigationbar")
							{
								bIsExistHideNavigationBar = !onoroff(word1);
							}
							else if ( commandWord == ".goto" ) {
								// The target is uppercased, matching how .label stores names, and
								// the goto itself becomes an entry in the slide list.
								e.text = restWords.ToUpper(); 
								e.type = CSlideElement.TYPE.TYPE_GOTO;
								AddSlide(e);
							}
							else if ( commandWord == ".bgimagemode" ) {
								// An empty argument means NORMAL; an unknown one also falls back
								// to NORMAL but is reported.
								word1 = word1.ToLower();
								if ( word1 == "normal" || word1 == "" ) {
									e.bgMode = CSlideElement.BGMODE.NORMAL;
								}
								else if ( word1 == "stretch" ) {
									e.bgMode = CSlideElement.BGMODE.STRETCH;
								}
								else if ( word1 == "tile" ) {
									e.bgMode = CSlideElement.BGMODE.TILE;
								}
								else if ( word1 == "cylinder" ) {
									e.bgMode = CSlideElement.BGMODE.CYLINDER;
								}
								else if ( word1 == "cylinder2" ) {
									e.bgMode = CSlideElement.BGMODE.CYLINDER2;
								}
								else if ( word1 == "sphere" ) {
									e.bgMode = CSlideElement.BGMODE.SPHERE;
								}
								else if ( word1 == "sphere2" ) {
									e.bgMode = CSlideElement.BGMODE.SPHERE2;
								}
								else {
									e.bgMode = CSlideElement.BGMODE.NORMAL;
									AddError( name, currentLineNumber, "bgimagemode is invalid", word1);
								}
							}
							else if ( commandWord == ".pencolor" ) {
								e.pencolor = color2color(word1);
							}
							else if ( commandWord == ".pensize" ) {
								e.penSize = Int32.Parse(word1);
							}
							else if ( commandWord == ".texture" ) {
								// Unlike .bgimage, a missing texture file keeps the current
								// fontTextureName instead of clearing it.
								if ( File.Exists(restWords)){
									e.fontTextureName = restWords;
								}
								else {
									AddError( name, currentLineNumber, "texture is not exists", restWords);
								}
							}
							else if ( commandWord == ".notexture" ) {
								e.fontTextureName = "";
							}
							else if ( commandWord == ".texturemappingmode" ) {
								// An invalid mode is reported and the previous mapping mode stays.
								if ( word1 == "sphere" ) {
									e.mappingMode = CSlideElement.MAPPINGMODE.SPHERE;
								}
								else if ( word1 == "normal" ) {
									e.mappingMode = CSlideElement.MAPPINGMODE.NORMAL;
								}
								else {
									AddError(  name, currentLineNumber, "invalid mapping mode",word1);
								}
							}
							else if ( commandWord == ".label" ) {
								// Stored uppercased. Because AddSlide clears it, a label names
								// only the next slide added.
								e.label = restWords.ToUpper();
							}
							else if ( commandWord == ".image" || commandWord == ".file" || commandWord == ".i" ) {
								// A missing image is reported and adds no slide, so each missing
								// file shortens the page list by one.
								if ( File.Exists(restWords) ){
									e.text = restWords;
									e.type = CSlideElement.TYPE.TYPE_IMAGE;
									AddSlide(e);
								}
								else {
									AddError( name, currentLineNumber, "image is not exists", restWords);
								}
							}
							else if ( commandWord == ".ii" )  {
								// .ii takes a color and then a file. word2, the path, has been
								// lowercased and can't contain spaces. The background override
								// applies to this one slide only: the previous colors are restored
								// right after AddSlide copies them.
								if ( File.Exists(word2) ) {
									e.text = word2;
									e.type = CSlideElement.TYPE.TYPE_IMAGE;
									Color tmpbgcolor = e.bgcolor;
									Color tmpbgcolor2 = e.bgcolor2;
									e.bgcolor = color2color(word1);
									e.bgcolor2 = color2color(word1);
									AddSlide(e);
									e.bgcolor = tmpbgcolor;
									e.bgcolor2 = tmpbgcolor2;
								}
								else {
									AddError( name, currentLineNumber, "image is not exists", word2);
								}
							}
							else if ( commandWord == ".bilinearfilter") {
								e.bilinearFilter = onoroff(word1);
							}
							else if ( commandWord == ".video2" ) {
								// .video2 differs from .video only in slide type. .video, .videor
								// and .videoc differ only in repeat mode: OFF, REPEAT and
								// CONTINUE.
								if ( File.Exists(restWords) ){
									e.text = restWords;
									e.videoRepeatMode = CSlideElement.VideoRepeatModes.OFF;
									e.type = CSlideElement.TYPE.TYPE_VIDEO_USETEXTURE;
									AddSlide(e);
								}
								else {
									AddError( name, currentLineNumber, "video is not exists", restWords);
								}
							}
							else if ( commandWord == ".video" ) {
								if ( File.Exists(restWords) ){
									e.text = restWords;
									e.videoRepeatMode = CSlideElement.VideoRepeatModes.OFF;
									e.type = CSlideElement.TYPE.TYPE_VIDEO;
									AddSlide(e);
								}
								else {
									AddError( name, currentLineNumber, "video is not exists", restWords);
								}
							}
							else if ( commandWord == ".videor" )  {
								if ( File.Exists(restWords) ){
									e.text = restWords;
									e.videoRepeatMode = CSlideElement.VideoRepeatModes.REPEAT;
									e.type = CSlideElement.TYPE.TYPE_VIDEO;
									AddSlide(e);
								}
								else {
									AddError( name, currentLineNumber, "video is not exists", restWords);
								}
							}
							else if ( commandWord == ".videoc" )  {
								if ( File.Exists(restWords) ){
									e.text = restWords;
									e.videoRepeatMode = CSlideElement.VideoRepeatModes.CONTINUE;
									e.type = CSlideElement.TYPE.TYPE_VIDEO;
									AddSlide(e);
								}
								else {
									AddError( name, currentLineNumber, "video is not exists", restWords);
								}
							}
							else if ( commandWord == ".startslideshow" ) {
								// The stored wait is one more than the argument, so
								// ".startslideshow 3" stores 4 and even 0 stores 1, while
								// .stopslideshow stores 0.
								e.waitTime = Int32.Parse(word1) + 1; 
							}
							else if ( commandWord == ".stopslideshow" ) {
								e.waitTime = 0; 
							}
							else if ( commandWord == ".pen" ) {
							}
							else if ( commandWord == ".noeffect" ) {
								e.effect = 0;
							}
							else if ( commandWord == ".effectset" ) {
								// Replaces the whole effect mask. word1 is one token without
								// whitespace, so names are separated by ',' or '+': "fade+slide"
								// sets bits 6 and 0, giving 65. Names beginning with "fx" set no
								// bit; they are accepted without error and only mark
								// bHasExistFxEffect.
								e.effect = 0;
								char[] delimiter = { ',' , '+', ' '};
								string[] Effs = word1.Split(delimiter);
								for ( int i = 0 ; i < Effs.Length ; i++ ) {
									int no;
									no = GetEffectBit(Effs[i]);
									if ( no != -1 ) {
										e.effect |= 1<<no;
									}
									else if ( Effs[i].IndexOf("fx") != 0 ) {
										AddError( name, currentLineNumber,"unknown effect",Effs[i]);
									}
								}
							}
							else if ( commandWord == ".effect" ) {
								// "off" clears the named bit, and any other second word, or none,
								// sets it: ".effect fade off" does effect &= ~64, and ".effect
								// fade" does effect |= 64. Unknown names other than fx ones are
								// reported and change nothing.
								int cmd = -1;
								if (word2=="off") cmd = 0;
								else if (word2=="on") cmd = 1;
								else cmd = 1;
								int Num = GetEffectBit(word1);
								if ( cmd!=-1 && Num!=-1 ) {
									if ( cmd == 1 ) {
										e.effect |= 1<<Num;
									}
									else if ( cmd == 0 ) {
										e.effect &= ~(1<<Num);
									}
								}
								else if ( word1.IndexOf("fx") != 0 ) {
									AddError( name, currentLineNumber, "unknown effect", word1);
								}
							}
							else if ( commandWord == ".blank" ) {
								// Adds a text slide with empty text; .toc likewise adds an empty
								// slide, of type TYPE_TOC.
								e.text = "";
								e.type = CSlideElement.TYPE.TYPE_TEXT;
								AddSlide(e);
							}
							else if ( commandWord == ".toc" ) {
								e.text = "";
								e.type = CSlideElement.TYPE.TYPE_TOC;
								AddSlide(e);
							}
							else if ( commandWord == ".execute" ) {
								// The command text is stored without any check, unlike .load,
								// which requires the file to exist.
								e.text = restWords;
								e.type = CSlideElement.TYPE.TYPE_EXECUTE;
								AddSlide(e);
							}
							else if ( commandWord == ".load" ) {
								if ( File.Exists(restWords) ){
									e.text = restWords;
									e.type = CSlideElement.TYPE.TYPE_LOAD;
									AddSlide(e);
								}
								else {
									AddError( name, currentLineNumber, "script is not exists", restWords);
								}
							}
							else if ( commandWord == ".web" ) {
								e.text = restWords;
								if ( restWords.IndexOf(':') == -1 ) {
									if (File.Exists( restWords )) {
										String path = Directory.GetCurrentDirectory().Replace('\\','/');
										e.text = e.text.Replace('\\','/');
										// A '/' is inserted only when the directory lacks a
										// leading one, so both drive paths and paths starting with
										// '/' end up with three slashes after "file:".
										e.text = "file://"+(path.StartsWith("/") ? "" : "/")+path+"/"+e.text;
										e.type = CSlideElement.TYPE.TYPE_WEB;
										AddSlide(e);
									}
									else {
										AddError( name, currentLineNumber, "file is not exists", restWords);
									}
								}
								else {
									e.type = CSlideElement.TYPE.TYPE_WEB;
									AddSlide(e);
								}
							}
							else if (commandWord == ".buttoncolor") {
								e.buttonColor = color2color(word1);
								// The visited color changes only when a second color is given.
								if ( word2 != "" ) {
									e.visitedButtonColor = color2color(word2);
								}
							}
							else if (commandWord == ".submesh") {
								e.subMeshName = restWords;
							}
							else if (commandWord == ".nosubmesh") {
								e.subMeshName = "";
							}
							else if (commandWord == ".mesh") {
								if ( File.Exists(restWords)){
									e.text = restWords;
									e.type = CSlideElement.TYPE.TYPE_MESH; 
									AddSlide(e);
								}
								else {
									AddError( name, currentLineNumber, "mesh is not exists", restWords);
								}
							}
							else if (commandWord == ".meshrot") {
								// An unrecognized axis leaves rotation at NONE, and a missing
								// speed gives 0.
								e.meshRotMode = CSlideElement.MeshRotMode.NONE;
								if ( word1 == "x" ) {
									e.meshRotMode = CSlideElement.MeshRotMode.X;
								}
								else if ( word1 == "y" ) {
									e.meshRotMode = CSlideElement.MeshRotMode.Y;
								}
								else if ( word1 == "z" ) {
									e.meshRotMode = CSlideElement.MeshRotMode.Z;
								}
								else if ( word1 == "none"){
									e.meshRotMode = CSlideElement.MeshRotMode.NONE;
								}						
								if ( word2 == ""){
									e.meshRotSpeed = 0;
								}
								else {
									e.meshRotSpeed = Single.Parse(word2);
								}
							}
							else if (commandWord == ".meshnorot") {
								e.meshRotMode = CSlideElement.MeshRotMode.NONE;
								e.meshRotSpeed = 0;
							}
							else if ( commandWord == ".noaudio" || commandWord == ".stopsound"){
								e.wavFileName = "";
							}
							else if ( commandWord == ".audio" || commandWord == ".sound") {
								if ( File.Exists(restWords)){
									e.wavFileName = restWords;
								}
								else {
									AddError( name, currentLineNumber, "sound is not exists", restWords);
									e.wavFileName = "";
								}
							}
							else if ( commandWord == ".startaudio"){
								// .startaudio and .startaudiorepeat differ only in bgmRepeat. A
								// missing file clears the background audio rather than keeping the
								// previous one.
								if ( File.Exists(restWords)){
									e.bgmFileName = restWords;
									e.bgmRepeat = false;
								}
								else {
									AddError( name, currentLineNumber, "audio is not exists", restWords);
									e.bgmFileName = "";
									e.bgmRepeat = false;
								}
							}
							else if ( commandWord == ".startaudiorepeat"){
								if ( File.Exists(restWords)){
									e.bgmFileName = restWords;
									e.bgmRepeat = true;
								}
								else {
									AddError( name, currentLineNumber, "audio is not exists", restWords);
									e.bgmFileName = "";
									e.bgmRepeat = false;
								}
							}
							else if ( commandWord == ".stopaudio" ) {
								e.bgmFileName = "";
								e.bgmRepeat = false ;
							}
							else if ( commandWord == ".mirrorwait" ) {
								skipCounter = Int32.Parse(word1);
							}
							else if ( commandWord == ".camera" || commandWord == ".cameraspeed") {
								// One number sets both camera magnitudes, and a second overrides
								// the look-at one. word3 is not lowercased, so only "linear"
								// selects LINEAR; anything else, including a bare .camera, selects
								// SPLINE.
								if ( word1 != "" ){
									e.cameraMagLookAtPos = e.cameraMagCamPos = Single.Parse(word1);
									if ( word2 != "" ) {
										e.cameraMagLookAtPos = Single.Parse(word2);
									}
								}
								if ( word3 == "linear" ) {
									e.cameraMode = CSlideElement.CameraModes.LINEAR;
								}
								else {
									e.cameraMode = CSlideElement.CameraModes.SPLINE;
								}
							}
							else if ( commandWord == ".cameratrans"){
								// Three numbers set the translation with cameraOz 0, four also set
								// cameraOz, and any other count resets all four to 0.
								if ( words.GetLength(0) == 5){
									e.cameraTx = Single.Parse(word1);
									e.cameraTy = Single.Parse(word2);
									e.cameraTz = Single.Parse(word3);
									e.cameraOz = Single.Parse(word4);
								}
								else if ( words.GetLength(0) == 4){
									e.cameraTx = Single.Parse(word1);
									e.cameraTy = Single.Parse(word2);
									e.cameraTz = Single.Parse(word3);
									e.cameraOz = 0;
								}
								else {
									e.cameraTx = 0;
									e.cameraTy = 0;
									e.cameraTz = 0;
									e.cameraOz = 0;
								}
							}
							else if ( commandWord == ".textspeed" ){
								// Exactly one argument sets the speed; none, or several, resets it
								// to 1.
								if ( words.GetLength(0) == 2){
									e.textSpeed = Single.Parse(word1);
								}
								else {
									e.textSpeed = 1;
								}
							}
							else {
								// Unknown commands are reported and otherwise ignored, leaving the
								// working element unchanged.
								AddError( name, currentLineNumber, "invalid command", commandWord);
							}
						}
						//-----------------------------------------------------------------------------
						// 複数コマンド分析終了
						//-----------------------------------------------------------------------------
					}
					catch ( Exception ex) {
						AddError( name, currentLineNumber, "exception '"+line+"'", ex.ToString());
					}
				}
				else {
					//-----------------------------------------------------------------------------
					// Text行
					//-----------------------------------------------------------------------------
					e.type = CSlideElement.TYPE.TYPE_TEXT;
					//-----------------------------------------------------------------------------
					// 改行フラグがあった場合、次の行とマージする
					//-----------------------------------------------------------------------------
					if ( line.Length >= 1 && line[line.Length-1] == '\\' ) {
						// A trailing backslash joins the next physical line. The backslash becomes
						// the two characters '\' and 'n', not a real newline, so "Hello \"
						// followed by "World" gives "Hello \nWorld". Continuation lines are not
						// trimmed and are never treated as comments or commands.
						line = line.Substring(0,line.Length-1)+"\\n";
						string nextLine;
						while ( (nextLine=sr.ReadLine()) != null ) {
							// Counting continuation lines keeps line numbers in later error
							// reports right, while e.line still names the slide's first line.
							currentLineNumber++;
							if ( nextLine.Length >= 1 && nextLine[nextLine.Length-1] == '\\' ) {
								line = line + nextLine.Substring(0,nextLine.Length-1)+"\\n";
							}
							else {
								line += nextLine;
								break;
							}
						}
					}
					e.text = line;
					AddSlide(e);
				}
			}
			// From here on only SlideList is used. The first pass marks tree boundaries, and the
			// second links parents and children.
			sr.Close();
			//-----------------------------------------------------------------------------
			// Tree チェック
			//-----------------------------------------------------------------------------
			{
				// State 0 means outside a tree block and state 1 inside. The first STARTTREE slide
				// opens a block and keeps STARTTREE as the block's root; later STARTTREE slides in
				// the block become TREE. The first NONE slide closes the block and turns the slide
				// before it into ENDTREE. A block that runs to the end of the list is never
				// closed, so its last slide stays TREE.
				int state = 0;
				for ( int i = 0 ; i < SlideList.Count ; i++ ) {
					CSlideElement slideElem = (CSlideElement)SlideList[i];
					switch ( state ) {
						case 0:
							if ( slideElem.treeMode == CSlideElement.TREEMODE.NONE) {
							}
							else if ( slideElem.treeMode == CSlideElement.TREEMODE.STARTTREE ) {
								state = 1;
							}
							else {
								MessageBox.Show("BUILD TREE ERROR");
							}
							break;
						case 1:
							if ( slideElem.treeMode == CSlideElement.TREEMODE.NONE ) {
								//-----------------------------------------------------------------------------
								// ツリー終了
								//-----------------------------------------------------------------------------
								state = 0;
								if ( i == 0 ) {
									AddError( name, slideElem.line, "begintree command is not found", "");
								}
								else {
									CSlideElement prevSlideElem = (CSlideElement)SlideList[i-1];
									// If the slide before the closing one is not TREE, the block
									// held only its root, so .begintree, one line and .endtree is
									// reported as having no slides.
									if ( prevSlideElem.treeMode != CSlideElement.TREEMODE.TREE ) {
										AddError( name, slideElem.line, "there are no slides in the tree", "");
									}
									else {
										prevSlideElem.treeMode = CSlideElement.TREEMODE.ENDTREE;
									}
								}
							}

							if ( slideElem.treeMode == CSlideElement.TREEMODE.STARTTREE ) {
								slideElem.treeMode = CSlideElement.TREEMODE.TREE;
							}
							break;
					}
				}
				//-----------------------------------------------------------------------------
				// Buildツリー
				//-----------------------------------------------------------------------------
				{
					// curTree is the index of the latest block root. For each tree slide, the
					// search walks back toward that root and takes the nearest slide with smaller
					// depth as parent. With root "Agenda" (depth 0) at 3, "  Intro" (2) at 4, "
					// Detail" (4) at 5 and "  Summary" (2) at 6, the parents are 3, 4 and 3, and
					// slide 3 gets children 4 and 6.
					int curTree = -1;
					for ( int i = 0 ; i < SlideList.Count ; i++ ) {
						CSlideElement slideElem = (CSlideElement)SlideList[i];
						// Every slide gets a fresh children list here, including non-tree slides,
						// so each slide in the list after DoLoad has a non-null childrenIndex.
						slideElem.childrenIndex = new ArrayList();
						if ( slideElem.treeMode != CSlideElement.TREEMODE.NONE) {
							if ( slideElem.treeMode == CSlideElement.TREEMODE.STARTTREE ) {
								//-----------------------------------------------------------------------------
								// 親ツリー更新
								//-----------------------------------------------------------------------------
								curTree = i;
							}
							if ( curTree != -1 ) {
								//-----------------------------------------------------------------------------
								// 親を探す
								//-----------------------------------------------------------------------------
								for ( int j = i-1 ; j >= curTree ; j-- ) {
									CSlideElement brotherSlideElem = (CSlideElement)SlideList[j];
									// Reaching a non-tree slide before finding a shallower one is
									// reported as a fatal tree error and leaves this slide without
									// a parent.
									if ( brotherSlideElem.treeMode == CSlideElement.TREEMODE.NONE ) {
										AddError( name, slideElem.line, "fatal tree error", slideElem.text);
										break;
									}
									if ( brotherSlideElem.treeDepth < slideElem.treeDepth ) {
                                        slideElem.parentIndex = j;
										brotherSlideElem.childrenIndex.Add(i);
										break;
									}
								}
							}
							else {
								// A tree slide met before any STARTTREE root has no block to
								// belong to.
								AddError( name, slideElem.line, "can't find a parent node",slideElem.text);
							}
						}
					}
					//-----------------------------------------------------------------------------
					// 改行文字を空白に変換
					//-----------------------------------------------------------------------------
					for ( int i = 0 ; i < SlideList.Count ; i++ ) {
						CSlideElement slideElem = (CSlideElement)SlideList[i];
						// Only slides that have children lose their "\n" markers, each replaced by
						// one space; leaves and ordinary slides keep them.
						if ( slideElem.treeMode != CSlideElement.TREEMODE.NONE && slideElem.childrenIndex.Count != 0){
							slideElem.text = slideElem.text.Replace("\\n"," ");
						}
					}
					//-----------------------------------------------------------------------------
					// このスライドのインデックステキストを返す
					//-----------------------------------------------------------------------------
					UpdateTheIndexText(indexArray);
					// Errors from this load, including those from the tree passes, are shown only
					// now. With none, the error window stays hidden.
					ShowError();
					return true;
				}
			}
		} // end of method
		//-----------------------------------------------------------------------------
		public void UpdateTheIndexText(ArrayList indexArray)
		{
			// indexArray is rebuilt from scratch, and only labels containing a space are listed,
			// numbered in order. ".label intro Getting started" is stored as "INTRO GETTING
			// STARTED" and yields "1 GETTING STARTED" pointing at that slide's page. A label
			// without a space is skipped and doesn't advance the number.
			indexArray.Clear();
			int LabelCounter = 1;
			for ( int i = 0 ; i < SlideList.Count ; i++ ) {
				CSlideElement slideElem = (CSlideElement)SlideList[i];
				if ( slideElem.label == ""){
					continue;
				}
				int offset = slideElem.label.IndexOf(' ');
				if ( offset != -1 ) {
					MainForm.IndexElement index = new MainForm.IndexElement();
					index.page = i;
					index.indexText = LabelCounter.ToString()+" "+slideElem.label.Substring(offset).Trim();
					indexArray.Add(index);
					LabelCounter++;
				}
			}
		} // end of method

		private CSlideElement CopySlide(CSlideElement tmp) 
		{
			// Copies slide properties one by one into a new element. parentIndex, childrenIndex
			// and graf are not copied: the tree passes set the first two, and AddSlide handles
			// graf. A property added to CSlideElement must also be copied here, or new slides will
			// silently get its default.
			CSlideElement e = new CSlideElement();
			//-----------------------------------------------------------------------------
			e.textHeight = tmp.textHeight;
			e.videoRepeatMode= tmp.videoRepeatMode;
			e.bgmRepeat  = tmp.bgmRepeat;
			e.bgmFileName  = tmp.bgmFileName;
			e.wavFileName  = tmp.wavFileName;
			e.treeDepth  = tmp.treeDepth;
			e.treeMode  = tmp.treeMode;
			e.line  = tmp.line;
			e.label  = tmp.label;
			e.bgcolor2    = tmp.bgcolor2;
			e.bgcolor    = tmp.bgcolor;
			e.color      = tmp.color;
			e.color2     = tmp.color2;
			e.fontName   = tmp.fontName;
			e.text       = tmp.text;
			e.type       = tmp.type;
			e.penSize    = tmp.penSize;
			e.pencolor   = tmp.pencolor;
			e.effect     = tmp.effect;
			e.waitTime   = tmp.waitTime; 
			e.mappingMode    = tmp.mappingMode;
			e.fontTextureName   = tmp.fontTextureName;
			e.bgImageFile = tmp.bgImageFile;
			e.headerText = tmp.headerText;
			e.headerSize = tmp.headerSize;
			e.headerFont = tmp.headerFont;
			e.headerColor = tmp.headerColor;
			e.headerBgColor = tmp.headerBgColor;
			e.headerAlign = tmp.headerAlign;
			e.footerAlign = tmp.footerAlign;
			e.footerImageFile = tmp.footerImageFile;
			e.montaBlockColor    = tmp.montaBlockColor;
			e.montaColor = tmp.montaColor;
			e.bgMode = tmp.bgMode;
			e.bgImageColor = tmp.bgImageColor;
			e.bgImageColor2 = tmp.bgImageColor2;
			e.bgImageColorSpeed = tmp.bgImageColorSpeed;
			e.buttonColor = tmp.buttonColor;
			e.visitedButtonColor = tmp.visitedButtonColor;
			e.fontBold = tmp.fontBold;
			e.meshName = tmp.meshName;
			e.subMeshName = tmp.subMeshName;
			e.meshRotMode = tmp.meshRotMode;
			e.meshRotSpeed = tmp.meshRotSpeed;
			e.pageWidth = tmp.pageWidth;
			e.cameraMode = tmp.cameraMode;
			e.cameraMagCamPos = tmp.cameraMagCamPos;
			e.cameraMagLookAtPos = tmp.cameraMagLookAtPos;
			e.subtextblink = tmp.subtextblink;
			e.offsety = tmp.offsety;
			e.textAlign = tmp.textAlign;
			e.bilinearFilter = tmp.bilinearFilter;
			e.note = tmp.note;
			e.cameraTx = tmp.cameraTx;
			e.cameraTy = tmp.cameraTy;
			e.cameraTz = tmp.cameraTz;
			e.textSpeed = tmp.textSpeed;
            e.isTimeKeeperStart = tmp.isTimeKeeperStart;
            e.cameraOz = tmp.cameraOz;
            //-----------------------------------------------------------------------------

            return e;

		} // end of method
		//----------------------------------------
		// ADD SLIDE
		//----------------------------------------
		private void AddSlide(CSlideElement tmp) 
		{
            // The copy decouples the stored slide from the working element, which DoLoad keeps
            // changing.
            CSlideElement e = CopySlide(tmp);

			// Pending graf entries move to this slide. The new slide gets a shallow clone and the
			// working list is emptied, so they don't reappear on the next slide.
			if ( tmp.graf.Count != 0 ) {
				e.graf = (ArrayList)tmp.graf.Clone();
				tmp.graf.Clear();
			}
			SlideList.Add(e);
			// Label, note and the timekeeper start flag belong only to the slide just added.
			// Clearing them stops them repeating on later slides, while every other setting
			// carries forward.
			tmp.label = "";
			tmp.note = ""; 
            tmp.isTimeKeeperStart = false;
		} // end of method
		//----------------------------------------
		// ADD ARBITRARY SLIDE
		//----------------------------------------
		public bool InsertTextSlide(int page, string text)
		{
			//-----------------------------------------------------------------------------
			// 範囲チェック
			//-----------------------------------------------------------------------------
			if ( page < 0 ) {
				return false;
			}
			if ( page >= SlideList.Count ) {
				return false;
			}
			if ( SlideList.Count == 0 ) {
				return false;
			}
			//-----------------------------------------------------------------------------
			// 挿入スライドの属性はpageスライドと同じにしておく
			//-----------------------------------------------------------------------------
			CSlideElement tmp = (CSlideElement)SlideList[page];
			// The new slide copies every property of page, including its label, note, treeMode and
			// treeDepth, and then becomes a plain text slide with trimmed text.
			CSlideElement e = CopySlide(tmp);
			//-----------------------------------------------------------------------------
			// 挿入スライドの設定
			//-----------------------------------------------------------------------------
			e.type = CSlideElement.TYPE.TYPE_TEXT;
			e.text = text.Trim();
			//-----------------------------------------------------------------------------
			SlideList.Insert(page+1, e);
			// Inserting at page+1 moves every later slide up one position. Stored parentIndex and
			// childrenIndex values are not adjusted here; DoOffsetTreeButtonIndex is the method
			// that shifts them.
			return true;
		} // end of method
		//-----------------------------------------------------------------------------
		// Returns the bit number of the effect (-1 if unknown)
		//-----------------------------------------------------------------------------
		private int GetEffectBit(string effectName) 
		{
			// Each recognised name maps to its own bit from 0 to 28, so all effects fit together
			// in one int mask. Names must match exactly, and DoLoad passes lowercased words.
			// Unknown names return -1.
			int	Num = -1;
			if (effectName=="slide") {Num = 0;}
			else if (effectName=="trans") {Num = 1;}
			else if (effectName=="spin") {Num = 2;}
			else if (effectName=="spiny") {Num = 27;}
			//-----------------------------------------------------------------------------
			// カメラが一定方向から遠ざかるエフェクト
			//-----------------------------------------------------------------------------
			else if (effectName=="teasecam") {Num = 4;}
			else if (effectName=="point2") {Num = 3;}
			else if (effectName=="point") {Num = 5;}
			else if (effectName=="fade") {Num = 6;}
			else if (effectName=="away") {Num = 7;}
			else if (effectName=="slip") {Num = 25;}
			//-----------------------------------------------------------------------------
			// カメラが4方向からステージに飛んでくるエフェクト
			//-----------------------------------------------------------------------------
			else if (effectName=="rand") {Num = 8;} 
			//-----------------------------------------------------------------------------
			// １次元モーションブラー系
			//-----------------------------------------------------------------------------
			else if (effectName=="blur") {Num = 9;}
			//-----------------------------------------------------------------------------
			// カメラが調整する系
			//-----------------------------------------------------------------------------
			else if (effectName=="revcam") {Num = 10;}
			else if (effectName=="pancam") {Num = 11;}
			else if (effectName=="spincam") {Num = 12;}
			//-----------------------------------------------------------------------------
			// スロー系
			//-----------------------------------------------------------------------------
			else if (effectName=="slow") {Num = 13;}
			//-----------------------------------------------------------------------------
			// ３次元モーションブラー系
			//-----------------------------------------------------------------------------
			else if (effectName=="dissolve") {Num = 14;}
			else if (effectName=="shadow") {Num = 15;}
			else if (effectName=="trick1") {Num = 16;}
			//-----------------------------------------------------------------------------
			// 特殊スウィング系
			//-----------------------------------------------------------------------------
			else if (effectName=="swingcam") {Num = 17;}
			//-----------------------------------------------------------------------------
			// カット切り替えスウィング系
			//-----------------------------------------------------------------------------
			else if (effectName=="cutswingcam") {Num = 19;}
			else if (effectName=="dollyupcam") {Num = 18;}
			else if (effectName=="randomwords") {Num = 20;}
			else if (effectName=="randomfade") {Num = 24;}
			//-----------------------------------------------------------------------------
			// 拡張モーションブラー系
			//-----------------------------------------------------------------------------
			else if (effectName=="blast") {Num = 21;}
			//-----------------------------------------------------------------------------
			// 逆光系
			//-----------------------------------------------------------------------------
			else if (effectName=="backlight") {Num = 22;}
			//-----------------------------------------------------------------------------
			// 回転＆遠距離視点
			//-----------------------------------------------------------------------------
			else if (effectName=="point3") {Num = 23;}
			//-----------------------------------------------------------------------------
			// テキストスプリング
			//-----------------------------------------------------------------------------
			else if (effectName=="spring") {Num = 26;}
			//-----------------------------------------------------------------------------
			// 変化なし
			//-----------------------------------------------------------------------------
			else if (effectName=="stay") {Num = 28;}
			//-----------------------------------------------------------------------------
            // Fxエフェクトチェック
            //-----------------------------------------------------------------------------
            if ( effectName.IndexOf("fx") == 0 ){
                bHasExistFxEffect = true;
            }
			// The fx check runs whether or not the name matched. Because no listed name starts
			// with "fx", every fx name returns -1, and callers accept it without setting a bit.
			return Num;
		} // end of method
		//----------------------------------------
		// Convert hex digit to number
		//----------------------------------------
		private int hex2dec(char h) 
		{
			// Accepts one hex digit in either case, and any other character counts as 0, so
			// "#zz0000" yields black.
			if ( h >= '0' && h <= '9') {
				return h - '0';
			}
			else if ( h >= 'A' && h <= 'F') {
				return h - 'A' + 10;
			}
			else if ( h >= 'a' && h <= 'f') {
				return h - 'a' + 10;
			}
			return 0;
		} // end of method
        //----------------------------------------
        // Convert from string to align
        //----------------------------------------
        public CSlideElement.ALIGN align2align(string text)
        {
            // Matches exact lowercase names; anything else falls through to ALIGN_CENTER.
            if (text == "left") {
                return CSlideElement.ALIGN.ALIGN_LEFT;
            }
            else if (text == "center") {
                return CSlideElement.ALIGN.ALIGN_CENTER;
            }
            else if (text == "right") {
                return CSlideElement.ALIGN.ALIGN_RIGHT;
            }
            else if (text == "top-left") {
                return CSlideElement.ALIGN.ALIGN_TOPLEFT;
            }
            else if (text == "top-center") {
                return CSlideElement.ALIGN.ALIGN_TOPCENTER;
            }
            else if (text == "top-right") {
                return CSlideElement.ALIGN.ALIGN_TOPRIGHT;
            }
            else if (text == "bottom-left") {
                return CSlideElement.ALIGN.ALIGN_BOTTOMLEFT;
            }
            else if (text == "bottom-center") {
                return CSlideElement.ALIGN.ALIGN_BOTTOMCENTER;
            }
            else if (text == "bottom-right") {
                return CSlideElement.ALIGN.ALIGN_BOTTOMRIGHT;
            }
            else if (text == "screen-center") {
				return CSlideElement.ALIGN.ALIGN_SCREENCENTER;
            }
			return CSlideElement.ALIGN.ALIGN_CENTER;
        }

        //----------------------------------------
        // Convert from string to bool
        //----------------------------------------
        public bool onoroff(string text) 
		{
			// Only "off" gives false; "on", a missing word and any other text all give true.
			if ( text == "on" ) {
				return true;
			}
			else if ( text == "off" ) {
				return false;
			}
			// デフォルト値
			return true;
		} // end of method
		//----------------------------------------
		// Convert from string to color
		//----------------------------------------
		public Color color2color(string text) 
		{
			Color color;
			// A '#' value must have exactly six hex digits: "#ff8000" gives red 255, green 128,
			// blue 0. Any other length after '#' gives gray. Other text is looked up as a color
			// name.
			if ( text.StartsWith("#")) {
				if ( text.Length == 7 ) {
					int r = hex2dec(text[1])*16 + hex2dec(text[2]);
					int g = hex2dec(text[3])*16 + hex2dec(text[4]);
					int b = hex2dec(text[5])*16 + hex2dec(text[6]);
					color = Color.FromArgb(r,g,b);
				}
				else {
					color = Color.Gray;
				}
			}
			else {
				//-----------------------------------------------------------------------------
				// Not in '#' format: convert from the color name.
				//-----------------------------------------------------------------------------
				color = Color.FromName(text);
			}
			return color;
		} // end of method
        public bool IsExistHideNavigationBarCommand()
        {
            return bIsExistHideNavigationBar;
        }
        //----------------------------------------
        // Return a number of slides
        //----------------------------------------
        public int GetMaxPage() 
		{
			// Before the first DoLoad there is no list, so the count is 0.
			if ( SlideList == null ) {
				return 0;
			}
			return SlideList.Count;
		} // end of method
		//----------------------------------------
		// Acquisition for specified by the container list
		//----------------------------------------
		public bool GetText(int page, ref string text) 
		{
			// An out-of-range page returns false and leaves text as it was.
			if ( page < 0 || page >= SlideList.Count ) 
				return false;
			CSlideElement e = (CSlideElement)SlideList[page];
			text = e.text;
			return true;
		} // end of method
		public bool GetSlideElement(int page, ref CSlideElement e) 
		{
			// An out-of-range page returns false and leaves e as it was.
			if ( page < 0 || page >= SlideList.Count ) 
				return false;
			e = (CSlideElement)SlideList[page];
			return true;
		} // end of method
		public int GetSlideEffect(int page) 
		{
			// An out-of-range page reports mask 0, the same as a slide with no effects.
			if ( page < 0 || page >= SlideList.Count ) 
				return 0;
			CSlideElement e = (CSlideElement)SlideList[page];
			return e.effect;
		} // end of method
		//-----------------------------------------------------------------------------
		public int GetMirrorWait() 
		{
			return skipCounter;
		} // end of method
        //----------------------------------------
        // TIMEKEEPERの時間を取得する（デフォルト）
        //----------------------------------------
        public int GetTimekeeperMinutes()
        {
            return timekeeperMinutes;
        }
        //----------------------------------------
        // ツリーのため親子インデックスを再定義する
        //----------------------------------------
        public void DoOffsetTreeButtonIndex(int start,int offset)
		{
			// Adds offset to parentIndex and to each childrenIndex entry of every tree slide from
			// position start onward. With offset 1, a slide with parent 11 and child 13 ends with
			// parent 12 and child 14. Slides with depth -1 or mode NONE are skipped.
			if ( SlideList == null ) {
				return;
			}
			for ( int i = start ; i < SlideList.Count ; i++){
				CSlideElement element = (CSlideElement)SlideList[i];
				if ( element.treeDepth != -1 && element.treeMode != CSlideElement.TREEMODE.NONE ) {
					element.parentIndex += offset;
					if (element.childrenIndex != null) {
						for ( int j = 0 ; j < element.childrenIndex.Count ; j++ ) {
							int index = (int)element.childrenIndex[j];
							element.childrenIndex[j] = index + offset;
						}
					}
				}
			}
		} // end of method
    }
}
