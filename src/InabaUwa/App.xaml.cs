/*
 * Starts the application. The constructor wires the startup, exit and unhandled-exception
 * handlers, loads the high score, caps the frame rate at 60 and loads the XAML resources. Startup
 * then shows a PageSwitcher as the root visual.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Browser;
using System.Diagnostics;


namespace InabaUwa
{
    public partial class App : Application
    {

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            HighScore.ReadHighScore();
            this.Host.Settings.MaxFrameRate = 60;
            InitializeComponent();
        }

        private void Application_Startup( object sender, StartupEventArgs e )
        {
            this.RootVisual = new PageSwitcher();
        }

        private void Application_Exit( object sender, EventArgs e )
        {

        }

        private void Application_UnhandledException( object sender, ApplicationUnhandledExceptionEventArgs e )
        {
            // Without a debugger, the error is marked handled so the application keeps running.
            // Reporting is deferred to the dispatcher, which throws the error as a script error in
            // the hosting page.
            if ( !Debugger.IsAttached )
            {
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke( delegate ()  { ReportErrorToDOM( e ); } );
            }
        }

        private void ReportErrorToDOM( ApplicationUnhandledExceptionEventArgs e )
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and CRLF becomes a literal \n, so the text
                // stays inside the script's double-quoted string. Any failure of Eval is ignored.
                errorMsg = errorMsg.Replace( '"', '\'' ).Replace( "\r\n", "\\n" );
                System.Windows.Browser.HtmlPage.Window.Eval( "throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");" );
            }
            catch( Exception )
            {
            }
        }
    }

}
