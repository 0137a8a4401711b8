/*
 * Sets the UI language from the current culture, then runs MainForm until it closes.
 */
using System;
using System.Windows.Forms;

namespace DXPresentation
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            taldeviaLanguage.SetLang(taldeviaLanguage.GetLangFromCulture());
            Application.Run(new MainForm());
        }
    }
}
