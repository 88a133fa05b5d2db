/*
 * Checks that the shipped stage file loads as two stages with the expected first entries.
 */
using InabaUwa.Def;
using Xunit;

namespace InabaUwa.Tests
{
  public class StageDataTests
  {
    [Fact]
    public void LoadsTheShippedStageFile( )
    {
      // Set before StageData is first used, so the file beside the test binaries is found.
      System.IO.Directory.SetCurrentDirectory( System.AppContext.BaseDirectory );
      Assert.Equal( 2, StageData.Stagedatas.Count );
      Data first = StageData.Stagedatas[ 0 ].data[ 0 ];
      Assert.Equal( YukkuriType.reimu, first.type );
      Assert.Equal( 640, first.x );
      Assert.Equal( YukkuriType.dosmarisa, StageData.Stagedatas[ 1 ].data[ 1 ].type );
    }
  }
}
