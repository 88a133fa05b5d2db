// Stand-in for Silverlight 2's System.Net.WebClient: one request at a time, a relative address
// resolved against the address the application was loaded from, completion raised through the
// dispatcher. The request itself goes through the framework's HttpClient.
using System.ComponentModel;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Windows;

namespace System.Net
{
  public class UploadStringCompletedEventArgs : AsyncCompletedEventArgs
  {
    internal UploadStringCompletedEventArgs( string result, Exception error, bool cancelled )
      : base( error, cancelled, null )
    {
      Result = result;
    }

    /// <summary>
    /// Result here just returns null after an error or cancel, while the library's getter throws in
    /// those cases.
    /// </summary>
    public string Result { get; }
  }

  public delegate void UploadStringCompletedEventHandler( object sender, UploadStringCompletedEventArgs e );

  public class WebClient
  {
    private static readonly HttpClient http = new HttpClient( );
    private CancellationTokenSource cancel;

    public event UploadStringCompletedEventHandler UploadStringCompleted;

    public void UploadStringAsync( Uri address, string method, string data )
    {
      if ( cancel != null ) throw new NotSupportedException( "WebClient does not support concurrent I/O operations." );
      if ( !address.IsAbsoluteUri ) address = new Uri( Application.Current.Host.Source, address );
      CancellationTokenSource token = cancel = new CancellationTokenSource( );
      HttpRequestMessage request = new HttpRequestMessage( new HttpMethod( method ), address )
      {
        Content = new StringContent( data, Encoding.UTF8, "application/x-www-form-urlencoded" )
      };
      Send( request, token );
    }

    private async void Send( HttpRequestMessage request, CancellationTokenSource token )
    {
      string result = null;
      Exception error = null;
      try
      {
        HttpResponseMessage response = await http.SendAsync( request, token.Token );
        // A failed status puts an HttpRequestException in Error here, where the library's
        // WebClient reports a WebException.
        result = await response.EnsureSuccessStatusCode( ).Content.ReadAsStringAsync( token.Token );
      }
      catch ( Exception ex )
      {
        error = ex;
      }
      Deployment.Current.Dispatcher.BeginInvoke( delegate ( )
      {
        cancel = null;
        bool cancelled = token.IsCancellationRequested;
        UploadStringCompleted?.Invoke( this, new UploadStringCompletedEventArgs( cancelled ? null : result, cancelled ? null : error, cancelled ) );
      } );
    }

    public void CancelAsync( )
    {
      cancel?.Cancel( );
    }
  }
}
