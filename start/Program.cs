///////////////////////////////////////////////////////////////
// Program:  Program.cs                                      //
// Summary:  Runs a match from standard input, one line of   //
//           held input per step, until input ends.          //
///////////////////////////////////////////////////////////////

Start.Match match = new Start.Match();
int iLineNumber = 0;
for( string szLine = System.Console.ReadLine(); szLine != null; szLine = System.Console.ReadLine() )
{
	iLineNumber++;
	string szInput = szLine.Split( '#' )[0].Trim();
	if( szInput.Length == 0 ) { continue; }

	try
	{
		string szReport = match.Run( szInput );
		System.Console.Write( "> " + szInput + "\n" + szReport );
	}
	catch( System.FormatException e )
	{
		System.Console.WriteLine( "line " + iLineNumber + " skipped (" + e.Message + "): " + szLine );
	}
}
