// Stands in for the game maker's cloud services, which can't be had here: a small HTTP server
// that keeps texts in memory by request path. POST or PUT stores the body, GET gives it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace CloudServices
{
    public static class CloudServer
    {
        public static void Main( string[] args )
        {
            Start( args[0], args.Length > 1 ? args[1] : null );
            Console.WriteLine( "Cloud services stand-in listening on " + args[0] );
            Thread.Sleep( Timeout.Infinite );
        }

        // Serves on the prefix (e.g. http://127.0.0.1:8085/) until the listener is stopped; with a key,
        // a request whose Authorization header is not that key gets HTTP 401.
        public static HttpListener Start( string prefix, string key )
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add( prefix );
            listener.Start();
            Dictionary<string, string> values = new Dictionary<string, string>();
            Thread thread = new Thread( () =>
            {
                while ( true )
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch ( Exception )
                    {
                        return; // the listener was stopped
                    }
                    Answer( context, key, values );
                }
            } );
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        private static void Answer( HttpListenerContext context, string key, Dictionary<string, string> values )
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            string path = request.Url.AbsolutePath;
            string value;
            object reply;
            if ( key != null && request.Headers["Authorization"] != key )
            {
                response.StatusCode = (int)HttpStatusCode.Unauthorized;
                response.Close();
                return;
            }
            if ( request.HttpMethod == "POST" || request.HttpMethod == "PUT" )
            {
                using ( StreamReader reader = new StreamReader( request.InputStream, Encoding.UTF8 ) )
                {
                    values[path] = reader.ReadToEnd();
                }
                reply = new { result = "OK" };
            }
            else if ( values.TryGetValue( path, out value ) )
            {
                reply = new { result = "OK", value = value };
            }
            else
            {
                reply = new { result = "Failure", errorCode = 404, errorMessage = "nothing is stored at " + path };
            }
            byte[] body = JsonSerializer.SerializeToUtf8Bytes( reply );
            response.ContentType = "application/json";
            response.OutputStream.Write( body, 0, body.Length );
            response.Close();
        }
    }
}
