/*
 * Holds the best score as separated text in the static _highestScore. It is kept in an
 * isolated-storage file when that works, and in static memory when it doesn't. ReadHighScore
 * decides which: if it succeeds, later writes go to the file; any exception switches to memory and
 * returns the last value kept there, which starts as "2,000". Because the storage flag starts
 * false, writes made before the first read go to memory.
 */
using System.IO;
using System.IO.IsolatedStorage;

namespace InabaUwa
{
  public class HighScore 
  {
      private const string DefaultValue = "2,000";

      private static string memoryHighScore = DefaultValue;
      public static readonly string _fileName = "yukkuri02_highscore.txt";
      public static string _highestScore;

      private static bool IsIsolatedStorageEnabled = false;


    public static void WriteOutHighScore( )
    {
      if ( IsIsolatedStorageEnabled == true )
      {
        using ( System.IO.IsolatedStorage.IsolatedStorageFile applicationStorage = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication( ) )
        {
          // FileMode.Create truncates the file, so it only ever holds the latest score line.
          using ( IsolatedStorageFileStream stream = new IsolatedStorageFileStream( _fileName, FileMode.Create, applicationStorage ) )
          {
            using ( StreamWriter writer = new StreamWriter( stream ) )
            {
              writer.WriteLine( _highestScore );
            }
          }
        }
      }
      else
      {
        memoryHighScore = _highestScore;
      }
    }

    public static string ReadHighScore( )
    {
      try
      {
        // The flag is set before the attempt, and the catch turns it back off if any step fails.
        IsIsolatedStorageEnabled = true;
        using ( System.IO.IsolatedStorage.IsolatedStorageFile applicationStorage = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication( ) )
        {
          using ( IsolatedStorageFileStream stream = new IsolatedStorageFileStream( _fileName, FileMode.OpenOrCreate, applicationStorage ) )
          {
            using ( StreamReader reader = new StreamReader( stream ) )
            {
              string value = reader.ReadLine( );
              // A newly created empty file yields null and falls back to "2,000".
              if ( value != null ) _highestScore = value;
              else _highestScore = DefaultValue;
            }
          }
        }
      }
      catch
      {
        IsIsolatedStorageEnabled = false;
        _highestScore = memoryHighScore;
      }
      return _highestScore;
    }
  }
}
