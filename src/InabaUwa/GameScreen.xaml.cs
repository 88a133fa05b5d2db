/*
 * Runs one game session. Every rendered frame drives GameLoop through a state machine: Start, then
 * Gaming, then GameOver, with substatus counting frames since the last state change. In Start,
 * frame 0 creates Tewi and Udongein, and frame 60 begins play. Each Gaming frame runs Update,
 * Check and RemoveObjects in that order. Sixty frames into GameOver, the screen unhooks itself,
 * records any new high score and navigates to the GameOver page. Each game object is a model held
 * in a list, paired with a sprite placed on one of three canvases.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.IO;
using GameHelper;
using InabaUwa.Model;
using InabaUwa.Model.Characters;
using InabaUwa.Model.Effect;


namespace InabaUwa
{
  public partial class GameScreen : UserControl
  {
    /// <summary>
    /// Selects which loaded sound stream Play copies.
    /// </summary>
    public enum SETYPE
    {
      Graze = 0,
      Uaa = 1,
      Fire = 2,
      Pityun = 3
    };

    private enum Status
    {
      Start = 0,
      Gaming = 1,
      GameOver = 2,
    };

    /// <summary>
    /// While tewi.param is between 1 and 29, touching bullets are grazed for points. At 180 or more
    /// the game ends with DieReason.Beki.
    /// </summary>
    const int VALUE_graze = 30;
    const int VALUE_die = 60 * 3;

    private ulong frame;
    /// <summary>
    /// Set by each constructor call, so it refers to the most recently built screen.
    /// </summary>
    private static GameScreen instance;
    private Status status;
    public static GameScreen Instance
    {
      get { return instance; }
    }
    /// <summary>
    /// Frames since the last state change; each ToBe method resets it to 0.
    /// </summary>
    public ulong substatus;
    public Point ClickPoint;
    public bool Clicked;
    public int score;

    private int numofballs = 3; //残機
    private int Stage = 4;
    private int NumForKill;
    private Random random = new Random( );

    private DieReason dieReason;

    public List<ForeGround> InstancesForeground = new List<ForeGround>( );
    public List<Zayaku> InstancesZayaku = new List<Zayaku>( );
    /// <summary>
    /// Bullets to remove are queued here because removing from InstancesZayaku inside its own
    /// foreach would throw.
    /// </summary>
    public List<Zayaku> InstancesZayaku2Del = new List<Zayaku>( );
    public List<Effect> InstancesEffect = new List<Effect>( );
    public List<Effect> InstancesEffect2Del = new List<Effect>( );

    private Tewi tewi;
    private Udongein udongein;

    public static KeyHandler keyHandler;


    public GameScreen( FrameworkElement parent )
    {
      InitializeComponent( );
      keyHandler = new KeyHandler( parent );

      // Hooked once per screen and unhooked in GameLoop at the end of GameOver.
      CompositionTarget.Rendering += new EventHandler( CompositionTarget_Rendering );
      instance = this;

      // This lays out 176 foreground tiles 39 apart, from x = 0 to 39 × 175 = 6825, each at y =
      // Height + 1.
      for ( int i = 0; i < 176; i++ )
      {
        Foreground01 model = new Foreground01( );
        model.position.Y = Height + 1;
        model.position.X = 39 * i;
        InstancesForeground.Add( model );
        Sprite.Foreground01 sprite = new Sprite.Foreground01( model );

        AddForeground( sprite );
      }

      //スタート画面にする
      StartStage( );
      substatus = 0;
    }

    private void InitializeBall( )
    {
      tewi = new Tewi( );
      tewi.position.X = 60;
      tewi.position.Y = Height - 55;
      Sprite.Characters.Tewi tewiView = new Sprite.Characters.Tewi( tewi );
      AddCharacter( tewiView );

      udongein = new Udongein( );
      udongein.position.X = 560;
      udongein.position.Y = Height - 55;
      Sprite.Characters.Udongein udongeinView = new Sprite.Characters.Udongein( udongein );
      AddCharacter( udongeinView );

      StartStoryBoard.Begin( );
    }
    private void UnInitializeBall( )
    {
    }
    private void StartStage( )
    {
      ToBeStart( );
    }
    private void ToBeStart( )
    {
      substatus = 0;
      status = Status.Start;
    }
    private void ToBeGaming( )
    {
      substatus = 0;
      status = Status.Gaming;
    }
    private void ToBeGameOver( )
    {
      substatus = 0;
      status = Status.GameOver;
    }


    private void CompositionTarget_Rendering( object sender, EventArgs e )
    {
      GameLoop( );
    }
    /// <summary>
    /// Reads tewi.param without a null check, so it relies on InitializeBall having run; it is only
    /// called in Gaming, after Start's frame 0.
    /// </summary>
    private void Update( )
    {
      if ( tewi != null ) tewi.Update( );
      if ( udongein != null ) udongein.Update( );

      foreach ( Zayaku zayaku in InstancesZayaku )
      {
        zayaku.Update( );
        // A bullet that passes x = -20 scores 100 and is queued for RemoveObjects.
        if ( zayaku.position.X < -20 )
        {
          score += 100;
          InstancesZayaku2Del.Add( zayaku );
        }
      }

      foreach ( Effect effect in InstancesEffect )
      {
        effect.Update( );
      }

      // The indicator moves left as param rises: param 0 puts it at 548, and param 180 puts it at
      // 188.
      Indicator.SetValue( Canvas.LeftProperty, 548.0 - tewi.param * 2.0 );
    }
    private void Check( )
    {
      // The overload test comes first and returns, so no hit is judged on the frame param reaches
      // 180.
      if ( tewi.param >= VALUE_die )
      {//こんらん
        Play( SETYPE.Pityun );
        dieReason = DieReason.Beki;
        ToBeGameOver( );
        return;
      }

      foreach ( Zayaku zayaku in InstancesZayaku )
      {
        bool bIsHit = GameHelper.Collisions.CollisionHelper.IsHit( zayaku.collision, tewi.collision );
        // Each bullet can be grazed once, worth param × 10. For example, param 12 adds 120. With
        // param from 30 to 179, bullets neither graze nor hit.
        if ( zayaku.IsGrazed == false && tewi.param != 0 && tewi.param < VALUE_graze )
        {//かすり
          if ( bIsHit == true )
          {
            zayaku.IsGrazed = true;
            score += tewi.param * 10;
            Play( SETYPE.Graze );
          }
        }
        else if ( tewi.param == 0 )
        {//被弾
          if ( bIsHit == true )
          {
            Play( SETYPE.Pityun );
            dieReason = DieReason.Hit;
            ToBeGameOver( );
          }
        }
      }
    }
    private void GameLoop( )
    {
      if ( status == Status.Gaming )
      {
        Update( );
        Check( );
        RemoveObjects( );
        substatus++;
      }
      else if ( status == Status.GameOver )
      {
        substatus++;
        // Sixty frames after the game ends, the result page takes over.
        if ( substatus == 60 )
        {
          // A newly created delegate still removes the handler, because delegates compare equal by
          // target and method.
          CompositionTarget.Rendering -= new EventHandler( CompositionTarget_Rendering );
          PageSwitcher pageSwitcher = Parent as PageSwitcher;

          GameOver gameOver = new GameOver( pageSwitcher );
          gameOver.dieReason = dieReason;
          gameOver.Score = score;


          uint uiscore = (uint)score;
          uint uibestScore;
          // The stored best is text with separators, so "2,000" parses to 2000. If parsing fails,
          // uibestScore is 0 and any positive score beats it.
          uint.TryParse( HighScore._highestScore, System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out uibestScore );
          if ( uiscore > uibestScore )
          {
            // Saved in the same separated format that TryParse reads back.
            HighScore._highestScore = System.String.Format( "{0}", score.ToString( "N0", System.Globalization.CultureInfo.InvariantCulture ) );
            HighScore.WriteOutHighScore( );
            // This is set before Navigate so that GameOver's Loaded handler sees it.
            gameOver.IsNewHighScore = true;

          }
          pageSwitcher.Navigate( gameOver );
        }
      }
      else if ( status == Status.Start )
      {
        if ( substatus == 0 )
        {
          InitializeBall( );
        }
        substatus++;
        if ( substatus == 60 ) ToBeGaming( );
      }
      // The score display refreshes every frame in every state.
      ScoreText.Text = System.String.Format( "{0}", score.ToString( "N0", System.Globalization.CultureInfo.InvariantCulture ) );
    }

    public void Fire( Point point, double speed )
    {
      Zayaku model = new Zayaku( );
      model.position = point;
      model.speed = speed;
      model.radian = Math.PI;
      InstancesZayaku.Add( model );
      Sprite.Characters.Zayaku sprite = new Sprite.Characters.Zayaku( model );
      AddCharacter( sprite );
    }
    public void FireEffect( Point point )
    {
      Effect model = new Effect( );
      model.position = point;
      InstancesEffect.Add( model );
      InabaUwa.Sprite.Effects.BulletBorn sprite = new InabaUwa.Sprite.Effects.BulletBorn( model );
      AddEffect( sprite );
      Play( SETYPE.Fire );
    }

    //敢えて別名にしてます
    public void AddForeground( UserControl usercontrol )
    {
      // Foreground, characters and effects live on separate canvases, each its own layer.
      ForegroundCanvas.Children.Add( usercontrol );
    }
    public void AddCharacter( UserControl usercontrol )
    {
      CharactersCanvas.Children.Add( usercontrol );
    }
    public void RemoveCharacter( UserControl usercontrol )
    {
      CharactersCanvas.Children.Remove( usercontrol );
    }
    public void AddEffect( UserControl usercontrol )
    {
      EffectCanvas.Children.Add( usercontrol );
    }
    public void RemoveEffect( UserControl usercontrol )
    {
      EffectCanvas.Children.Remove( usercontrol );
    }

    private void UserControl_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
    {
      Clicked = true;
    }
    /// <summary>
    /// Runs after Update and Check, so their loops over the lists have finished before the lists
    /// change.
    /// </summary>
    private void RemoveObjects( )
    {
      foreach ( Zayaku zayaku in InstancesZayaku2Del )
      {
        Instance.RemoveCharacter( zayaku.usercontrol );
        InstancesZayaku.Remove( zayaku );
      }
      InstancesZayaku2Del.Clear( );
      foreach ( Effect effect in InstancesEffect2Del )
      {
        Instance.RemoveEffect( effect.usercontrol );
        InstancesEffect.Remove( effect );
      }
      InstancesEffect2Del.Clear( );
    }

    Stream SoundGraze;
    Stream SoundUaa;
    Stream SoundFire;
    Stream SoundPityun;

    /// <summary>
    /// Play reads these streams, so sounds can only play once Loaded has run.
    /// </summary>
    private void UserControl_Loaded( object sender, RoutedEventArgs e )
    {
      System.Reflection.Assembly assembly = this.GetType( ).Assembly;
      SoundGraze = assembly.GetManifestResourceStream( "InabaUwa.SE.grazing.mp3" );
      SoundUaa = assembly.GetManifestResourceStream( "InabaUwa.SE.uaa.mp3" );
      SoundFire = assembly.GetManifestResourceStream( "InabaUwa.SE.fm015_a.mp3" );
      SoundPityun = assembly.GetManifestResourceStream( "InabaUwa.SE.papyun.mp3" );
    }

    public void Play( SETYPE type )
    {
      Stream stream = null;
      switch ( type )
      {
        case SETYPE.Graze: stream = SoundGraze; break;
        case SETYPE.Uaa: stream = SoundUaa; break;
        case SETYPE.Fire: stream = SoundFire; break;
        case SETYPE.Pityun: stream = SoundPityun; break;
      }
      // A new element per sound, each on its own copy of the stream from its start, lets sounds
      // repeat and overlap; it leaves the tree once playback ends or fails.
      MediaElement me = new MediaElement( );
      me.Volume = 0.3;
      MemoryStream copy = new MemoryStream( );
      // Rewinds the shared stream, which the previous copy left at its end.
      stream.Position = 0;
      stream.CopyTo( copy );
      copy.Position = 0;
      me.SetSource( copy );
      me.MediaEnded += new RoutedEventHandler( me_MediaEnded );
      LayoutRoot.Children.Add( me );
      me.MediaFailed += new EventHandler<ExceptionRoutedEventArgs>( me_MediaFailed );
      me.Play( );
    }
    void me_MediaFailed( object sender, ExceptionRoutedEventArgs e )
    {
      LayoutRoot.Children.Remove( sender as MediaElement );
    }
    private void me_MediaEnded( object sender, RoutedEventArgs e )
    {
      MediaElement me = sender as MediaElement;
      LayoutRoot.Children.Remove( me );
    }

    private void UserControl_MouseMove( object sender, MouseEventArgs e )
    {
    }
    /// <summary>
    /// Clicked is true only while the left button is held.
    /// </summary>
    private void UserControl_MouseLeftButtonUp( object sender, MouseButtonEventArgs e )
    {
      Clicked = false;
    }
  }
}
