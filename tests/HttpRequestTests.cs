/*
 * ValidateTests hand parsed JSON replies straight to ValidateParadoxData and
 * ValidateParadoxResult, with no network involved. CloudServicesTests start the in-memory server
 * with a key on a free loopback port. They then drive SendHttpRequest and SendParadoxDataRequest
 * through a store, a read, a miss, a wrong key and a port where nothing listens. Each reply fixes
 * the text that comes back in data: the value, "cloud services error [code:message]" or a failure
 * message.
 */
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;
using CloudServices;
using Jayrock.Json.Conversion;
using Xunit;

namespace MagickaServerUtil.Tests
{
    public class ValidateTests
    {
        private static IDictionary Parse( string json )
        {
            return JsonConvert.Import( typeof( IDictionary ), json ) as IDictionary;
        }

        [Fact]
        public void AnOkReplyGivesItsValue()
        {
            string data;
            Assert.True( HttpRequest.ValidateParadoxData( true, Parse( "{\"result\":\"OK\",\"value\":\"abc\"}" ), out data ) );
            Assert.Equal( "abc", data );
            Assert.True( HttpRequest.ValidateParadoxResult( true, Parse( "{\"result\":\"OK\",\"value\":\"abc\"}" ), out data ) );
            // ValidateParadoxResult succeeds on the same OK reply but sets data to the empty
            // string rather than the value.
            Assert.Equal( "", data );
            // The value 5 imports as a long, not a string, and ValidateParadoxData rejects it.
            Assert.False( HttpRequest.ValidateParadoxData( true, Parse( "{\"result\":\"OK\",\"value\":5}" ), out data ) );
        }

        [Fact]
        public void AFailureReplyGivesTheErrorCodeAndMessage()
        {
            string data;
            IDictionary reply = Parse( "{\"result\":\"Failure\",\"errorCode\":404,\"errorMessage\":\"gone\"}" );
            Assert.False( HttpRequest.ValidateParadoxData( true, reply, out data ) );
            // The message is built from errorCode and errorMessage as [code:message], here 404 and
            // "gone".
            Assert.Equal( "cloud services error [404:gone]", data );
            Assert.False( HttpRequest.ValidateParadoxResult( true, reply, out data ) );
        }

        [Fact]
        public void AFailedRequestWithNoDataSaysSo()
        {
            string data;
            // With false and a null reply, both methods fail with the same text.
            Assert.False( HttpRequest.ValidateParadoxData( false, null, out data ) );
            Assert.Equal( "Returned data is null?", data );
            Assert.False( HttpRequest.ValidateParadoxResult( false, null, out data ) );
            Assert.Equal( "Returned data is null?", data );
        }
    }

    public class CloudServicesTests
    {
        private const string Key = "test-key";

        private static string FreeLoopbackUrl()
        {
            // Port 0 lets the OS choose a free port; the probe is stopped to release it for
            // HttpListener or for the refused connection.
            TcpListener probe = new TcpListener( IPAddress.Loopback, 0 );
            probe.Start();
            int port = ( (IPEndPoint)probe.LocalEndpoint ).Port;
            probe.Stop();
            // HttpListener only takes prefixes that end in a slash, and the paths are appended
            // after it.
            return "http://127.0.0.1:" + port + "/";
        }

        private static HttpRequest.HttpRequestData Request( string key )
        {
            HttpRequest.HttpRequestData data = new HttpRequest.HttpRequestData();
            data.headers.Add( "Authorization", key );
            return data;
        }

        [Fact]
        public void StoredTextIsReadBackAndAnEmptyPathIsAFailure()
        {
            string url = FreeLoopbackUrl();
            // The server was started with Key, so every request in this test must carry it to get
            // past the 401.
            HttpListener server = CloudServer.Start( url, Key );
            try
            {
                HttpRequest.HttpRequestData store = Request( Key );
                store.method = "POST";
                store.contentType = "text/plain; charset=utf-8";
                store.payload = Encoding.UTF8.GetBytes( "saved game" );
                IDictionary reply;
                Assert.True( HttpRequest.SendHttpRequest( url + "saves/1", store, out reply ) );
                Assert.Equal( "OK", reply["result"] );

                string data;
                Assert.True( HttpRequest.SendParadoxDataRequest( url + "saves/1", Request( Key ), out data ) );
                Assert.Equal( "saved game", data );

                // Nothing was stored at saves/2, so the server's 404 failure reply becomes the
                // message checked next.
                Assert.False( HttpRequest.SendParadoxDataRequest( url + "saves/2", Request( Key ), out data ) );
                Assert.StartsWith( "cloud services error [404:", data );

                // With a wrong key the server answers 401 with no body; the assertion expects the
                // failure text under the key "0".
                Assert.False( HttpRequest.SendHttpRequest( url + "saves/1", Request( "wrong key" ), out reply ) );
                Assert.Equal( "unauthorized", reply["0"] );
            }
            finally
            {
                // Stopping the listener makes GetContext throw in the server's thread, which ends
                // its loop, and this happens even if an assertion fails.
                server.Stop();
            }
        }

        [Fact]
        public void ARefusedConnectionHandsBackTheFailure()
        {
            HttpRequest.HttpRequestData store = Request( Key );
            store.method = "POST";
            store.payload = Encoding.UTF8.GetBytes( "lost" );
            string data;
            // The URL comes from a fresh probe with nothing listening, so the connection is
            // refused; the payload is never delivered, and data carries the failure text.
            Assert.False( HttpRequest.SendParadoxDataRequest( FreeLoopbackUrl() + "saves/1", store, out data ) );
            Assert.Contains( "refused", data );
        }
    }
}
