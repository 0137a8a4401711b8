/*
 * Keeps one process-wide language choice in static fields and maps it to a text encoding, a
 * Direct3D font character set and a space width. SetLang stores the choice and its width together,
 * and the getters read them later. SetLangThisThread only changes the calling thread's UI culture;
 * GetLangFromCulture reads that culture back, so the two round-trip without touching the stored
 * choice.
 */
using System.Threading;
using System.Globalization;
using System.Text;
using Microsoft.DirectX.Direct3D;

namespace DXPresentation
{
    static class taldeviaLanguage
    {
        public enum Langs
        {
            SJIS,
            ASCII,
            UTF16,
        }

        /// <summary>
        /// These defaults match what SetLang(Langs.SJIS) sets, so the pair agrees before any
        /// SetLang call.
        /// </summary>
        static Langs lang = Langs.SJIS;
        static float spaceWidth = 0.4f;

        public static Langs GetLang()
        {
            return lang;
        }

        public static Langs GetLangFromCulture()
        {
            string name = System.Globalization.CultureInfo.CurrentUICulture.Name;
            // Only the exact name "ja-JP" gives SJIS; "ja" or "en-GB" gives ASCII.
            if (name == "ja-JP")
                return Langs.SJIS;
            else
                return Langs.ASCII;
        }
        public static void SetLangThisThread(Langs val) {
            string culture = "en-US";
            switch (val)
            {
                case Langs.SJIS:
                    culture = "ja-JP";
                    break;
                case Langs.ASCII:
                case Langs.UTF16:
                    culture = "en-US";
                    break;
            }
            // Passing false ignores the user's overrides of culture settings; both ASCII and UTF16
            // end up as "en-US".
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(culture, false);
        }

        public static void SetLang(Langs val)
        {
            lang = val;
            // An enum value outside the three cases is still stored but leaves the previous width.
            switch (lang) {
                case Langs.ASCII:
                    spaceWidth = 0.2f;
                    break;
                case Langs.SJIS:
                    spaceWidth = 0.4f;
                    break;
                case Langs.UTF16:
                    spaceWidth = 0.2f;
                    break;
            }
        }
        public static float GetSpaceWidth()
        {
            return spaceWidth;
        }
        static bool isLangSJIS()
        {
            return lang == Langs.SJIS;
        }
        static bool isLangASCII()
        {
            return lang == Langs.ASCII;
        }
        static bool isLangUTF16()
        {
            return lang == Langs.UTF16;
        }

        public static Encoding GetEncoding() {
            switch (lang) {
                case Langs.SJIS: return Encoding.GetEncoding("Shift_JIS");
                case Langs.UTF16: return Encoding.GetEncoding("utf-16");
                case Langs.ASCII: return Encoding.GetEncoding("us-ascii");
                // Reached only for values outside the enum; they fall back to Shift_JIS.
                default: return Encoding.GetEncoding("Shift_JIS");
            }
        }
        public static CharacterSet GetDXCharacterSet()
        {
            switch (lang)
            {
                case Langs.SJIS: return CharacterSet.ShiftJIS;
                case Langs.UTF16: return CharacterSet.Default;
                case Langs.ASCII: return CharacterSet.Ansi;
                default: return CharacterSet.Default;
            }
        }


    }


}
