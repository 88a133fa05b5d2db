/*
 * Sends score submissions and ranking requests as form-encoded POSTs to CgiName through one
 * WebClient and turns the XML reply into callbacks. PostScore and GetScore share one completion
 * handler. It reports cancellation, transport errors, non-OK result codes and parse failures
 * through RankingError, and a successful reply through RankingReceive. Callers assign those two
 * delegate fields before starting a request; with neither assigned, outcomes are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace GameHelper
{
    public class Ranking
    {
        public string CgiName
        {
            get { return cginame; }
            set { cginame = value; }
        }

        bool IsPosting;
        private string cginame = "ranking.cgi";
        /// <summary>
        /// One client serves every request, and WebClient allows one pending async operation at a
        /// time, so starting another before completion throws NotSupportedException.
        /// </summary>
        private WebClient client = new WebClient();

        public delegate void RankingErrorHandler( object sender, RankingErrorEventArgs e );
        public delegate void RankingReceiveHandler( object sender, RankingReceiveEventArgs e );

        public RankingErrorHandler RankingError;
        public RankingReceiveHandler RankingReceive;

        public Ranking()
        {
            client.UploadStringCompleted += new UploadStringCompletedEventHandler( client_UploadStringCompleted );
        }

        public void PostScore( string name, string score )
        {

            // A null name or score becomes an empty string before escaping. For example, the name
            // "a b&c" is sent as a%20b%26c, so the & cannot split the form fields.
            string data = string.Format( "name={0}&score={1}&mode=regist&hoge=RANKING_KEY_PLACEHOLDER",
                                         Uri.EscapeDataString( name ?? string.Empty ),
                                         Uri.EscapeDataString( score ?? string.Empty ) );

            client.UploadStringAsync( new System.Uri( cginame, UriKind.Relative ), "POST", data );
        }

        public void GetScore()
        {

            string data = string.Format( "hoge=RANKING_KEY_PLACEHOLDER" );

            client.UploadStringAsync( new System.Uri( cginame, UriKind.Relative ), "POST", data );
        }

        public void Cancel()
        {
            client.CancelAsync();
        }

        /// <summary>
        /// Checks run in order: cancellation, then transport error, then parsing. Each failure goes
        /// to OnError and stops, and e.Result is read only after both earlier checks pass, since
        /// reading it after an error throws.
        /// </summary>
        void client_UploadStringCompleted( object sender, UploadStringCompletedEventArgs e )
        {
            IsPosting = false;

            if ( e.Cancelled )
            {
                this.OnError( "canceled" );
                return;
            }

            if ( e.Error != null )
            {
                this.OnError( e.Error.ToString() );
                return;
            }

            try
            {
                XDocument xdoc = XDocument.Parse( e.Result );

                IEnumerable<Result> eResult = from result_element in xdoc.Descendants( "result" )
                                              select new Result()
                                              {
                                                  resultcode = result_element.Value
                                              };

                var result = eResult.ToList();
                int temprank = 1;
                // Exactly one result equal to OK yields the ranking list. If the first code is not
                // OK, that code becomes the error text. Several results with an OK first give an
                // empty list. With no result element, result[0] throws and the catch reports the
                // exception text.
                if ( result.Count() == 1 && result[ 0 ].resultcode == "OK" )
                {
                    var list = from ranking_element in xdoc.Descendants( "ranking" )
                               select new RankingData
                               {
                                   // The deferred query captures temprank, so ranks run 1, 2, 3 in
                                   // document order as list.ToList() enumerates once. Score is
                                   // parsed as uint and given invariant thousands separators, so
                                   // "1234567" becomes "1,234,567". A missing or non-numeric score
                                   // throws into the catch.
                                   Rank = temprank++,
                                   date = ( string ) ranking_element.Attribute( "date" ),
                                   Name = ( string ) ranking_element.Attribute( "name" ),
                                   Score = string.Format( "{0}", uint.Parse( ( string ) ranking_element.Attribute( "score" ) ).ToString( "N0", System.Globalization.CultureInfo.InvariantCulture ) ),
                                   host = ( string ) ranking_element.Attribute( "host" )
                               };

                    this.OnReceive( list.ToList() );

                }
                else if ( result[ 0 ].resultcode != "OK" )
                {
                    OnError( result[ 0 ].resultcode );
                }
                else 
                {
                    OnReceive( new List<RankingData>() );
                }
            }
            catch ( Exception ex )
            {
                this.OnError( ex.ToString() );
            }
        }

        protected void OnError( string error )
        {
            if ( RankingError != null )
                RankingError( this, new RankingErrorEventArgs() { Error = error } );
        }

        protected void OnReceive( List<RankingData> rankingdata )
        {
            if ( RankingReceive != null )
                RankingReceive( this, new RankingReceiveEventArgs() { data = rankingdata } );

        }
    }
}
