/*
 * Stores settings as name=value lines in a text file named by iniFileName inside a given folder,
 * using the encoding from taldeviaLanguage.GetEncoding(). Writing is a session: beginWrite opens
 * the file, each write overload appends one line, and endWrite closes it. Reading likewise needs
 * beginRead first, and every typed reader goes through readString, which rescans the file for the
 * first matching name.
 */
using System;
using System.IO;
using System.Drawing;
using System.Globalization;

namespace DXPresentation
{
    class taldeviaIni
    {
        StreamWriter writer ;
        StreamReader reader ;

        public string iniFileName = "settings.ini";

	    public taldeviaIni()
	    {
		    reader = null;
		    writer = null;
	    }

        public bool beginWrite(string folder)
	    {
		    try
		    {
			    // Passing false overwrites any existing file; any exception leaves writer null, so
			    // the call returns false.
			    writer = new StreamWriter( Path.Combine( folder, iniFileName ) , false , taldeviaLanguage.GetEncoding());
		    }
		    catch
		    {
			    writer = null;
		    }

		    if( writer == null ) return false;
		    return true;
	    }
	
	    public bool endWrite()
	    {
		    if( writer == null ) return false;
		    writer.Close();
		    writer = null;
		    return true;
	    }
	
	    public bool write( string name , string s )
	    {
		    if( writer == null ) return false;
		    writer.WriteLine( name + "=" + s );
		    return true;
	    }

	    public bool write( string name, float f)
	    {
		    if( writer == null ) return false;
		    writer.WriteLine( name + "=" + f.ToString(CultureInfo.InvariantCulture) );
		    return true;
	    }
        
	    public bool write( string name, double d)
        {
		    if( writer == null ) return false;
		    writer.WriteLine( name + "=" + d.ToString(CultureInfo.InvariantCulture) );
		    return true;
	    }

	    public bool write( string name, bool b)
	    {
		    if( writer == null ) return false;
		    // Booleans are stored as uppercase TRUE/FALSE, which readBool compares exactly.
		    writer.WriteLine( name + "=" + ( b ? "TRUE" : "FALSE") );
		    return true;
	    }

	    public bool writeRect( string name , Rectangle rect )
	    {
		    if( writer == null ) return false;
		    writer.WriteLine( name + "=" + rect.X + "," + rect.Y + "," + rect.Width + "," + rect.Height );
		    return true;
	    }

	    public string readString( string name , string defaultValue )
	    {
		    if( reader == null ) return defaultValue;

		    // Rewinding and discarding the buffer lets names be read in any order, at the cost of
		    // a full scan per lookup.
		    reader.BaseStream.Position = 0;
		    reader.DiscardBufferedData();

		    while( true )
		    {
			    // read a line from the INI file
			    string s = reader.ReadLine();
			
			    // there was no such line, return default
			    if( s == null ) return defaultValue;
		
			    // find equal sign 
			    int indx = s.IndexOf('=');

			    // The name is compared untrimmed while the value is trimmed, so a line "Width = 5"
			    // does not match "Width".
			    if( indx == -1 ) continue;
		
			    // separate name and value strings
			    string readName = s.Substring(0 , indx );
		
			    // this is the line? 
			    if( readName != name ) continue;
			
			    // return the value
			    return s.Substring( indx + 1 ).Trim();
		    } 
	    }

        public double readDouble(string name, double defaultValue)
        {
            // A missing key returns the invariant text of defaultValue, which parses back to the
            // same number; unparsable text also yields defaultValue.
            string val = readString(name, defaultValue.ToString(CultureInfo.InvariantCulture));
            double d;
            return double.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : defaultValue;
        }

	    public bool readBool( string name , bool defaultValue )
	    {
		    string val = readString( name , defaultValue?"TRUE":"FALSE" );
		    // Any value other than exactly TRUE, including lowercase true, reads as false.
		    if( val == "TRUE" ) return true;
		    return false;
	    }

	    public bool readRect( string name , Rectangle defVal , ref Rectangle val )
	    {
		    string s = readString( name , defVal.X + "," + defVal.Y + "," + defVal.Width + "," + defVal.Height );

		    string[] strs = s.Split(',');
		    // Without exactly four comma parts, val becomes defVal and the call returns false; a
		    // missing key returns true, because the default text parses back.
		    if( strs.Length != 4) { val = defVal; return false; }

		    val.X = int.Parse( strs[0] );
		    val.Y = int.Parse( strs[1] );
		    val.Width = int.Parse( strs[2] );
		    val.Height = int.Parse( strs[3] );
		    return true;
	    }

	    public bool beginRead( string folder )
	    {
		    try
		    {
			    reader = new StreamReader( Path.Combine( folder, iniFileName ) , taldeviaLanguage.GetEncoding() );
		    }
		    catch
		    {
			    reader = null;
		    }

		    if( reader == null ) return false;
		    return true;
	    }

	    public bool endRead()
	    {
		    if( reader == null ) return false;
		    reader.Close();
		    reader = null;
		    return true;
	    }

	    public void clear()
	    {
		    // Only the reader is closed; an open writer stays open.
		    endRead();
	    }
    }
}
