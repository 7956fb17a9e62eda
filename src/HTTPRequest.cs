/*
 * Sends an HTTP request described by a HttpRequestData bundle and parses a JSON object reply into
 * an IDictionary. Network and HTTP failures come back as false plus a one-entry dictionary with a
 * message: key "error" when the body can't be written, key "0" when the response fails. The
 * validation helpers reduce such a dictionary to its string "value" or to an error text, and
 * SendParadoxDataRequest chains sending and checking.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Collections;
using Jayrock.Json;
using Jayrock.Json.Conversion;

namespace MagickaServerUtil
{
	public static class HttpRequest
	{
		public class HttpRequestData
		{
			public string 							method = "GET"; 
			public Dictionary<string, string> 		headers = new Dictionary<string, string>();
			public string 							contentType = null;
			public byte[]							payload = null;
		}

		public static bool SendHttpRequest( string url, HttpRequestData data, out IDictionary result )
		{
			HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
			request.Method = data.method;
			
			if( data.headers != null )
			{
				foreach( var kv in data.headers )
				{
					request.Headers.Add( kv.Key, kv.Value );
				}
			}

			if( !String.IsNullOrEmpty( data.contentType ) )
			{
				request.ContentType = data.contentType;
			}

			if( data.payload != null )
			{
				request.ContentLength = data.payload.Length;

				try
				{
					using( Stream writer = request.GetRequestStream() )
					{
						writer.Write( data.payload, 0, data.payload.Length );
					}
				}
				catch( Exception e )
				{
					result = new Dictionary<string, string>();
					result.Add( "error", "Couldn't get request stream: " + e.Message );
					return false;
				}
			}

			return GetHttpResponse( request, out result );
		}

		private static bool GetHttpResponse( HttpWebRequest request, out IDictionary data )
		{
			HttpWebResponse response = null;
			try
			{
				response = request.GetResponse() as HttpWebResponse;
			}
			catch( WebException e )
			{
				using HttpWebResponse r = e.Response as HttpWebResponse;
				// When the error carries a response, a 401 status is reported as the word
				// unauthorized; any other failure is reported as the exception message, in both
				// cases under key "0".
				if( r != null )
				{
					if( r.StatusCode == HttpStatusCode.Unauthorized )
					{
						data = new Dictionary<string,string>();
						data.Add( "0", "unauthorized" );
						return false;
					}
				}


				data = new Dictionary<string, string>();
				data.Add( "0", e.Message );
				return false;
			}
			catch( Exception e )
			{
				data = new Dictionary<string, string>();
				data.Add( "0", e.Message );
				return false;
			}


			try
			{
				Stream s		= response.GetResponseStream();
				// Line breaks are folded into " | " before parsing, and "\n\tat" is replaced
				// first, so "x\n\tat y" becomes "x |  y" instead of keeping the tab and "at".
				string result	= new StreamReader( s ).ReadToEnd().Replace( "\n\tat", " | " ).Replace( "\n", " | " );

				data = JsonConvert.Import( typeof( IDictionary ), result ) as IDictionary;
			}
			finally
			{
				// Closing in finally releases the response even when reading or parsing throws;
				// that exception still propagates.
				response.Close();
			}
			return true;
		}

		public static bool SendParadoxDataRequest(string url, HttpRequestData requestData, out string data)
		{
			IDictionary result;
			var requestResult = SendHttpRequest(url, requestData, out result);


			
			return ValidateParadoxData(requestResult, result, out data);
		}
		/// <summary>
		/// Succeeds only when result is the string OK and value is a string. A Failure result is
		/// described by its errorCode and errorMessage, each shown as null when absent. Every other
		/// case lists all returned values.
		/// </summary>
		public static bool ValidateParadoxData(bool requestResult, IDictionary paradoxData, out string data)
		{
			if ( requestResult )
			{
				if ( paradoxData.Contains( "result" ) && paradoxData["result"] as string == "OK" )
				{
					if ( paradoxData.Contains( "value" ) )
					{
						string response = paradoxData["value"] as string;
						if ( response != null )
						{
							data = response;
							return true;
						}
						data = LogError( paradoxData );
					}
					else
					{
						data = LogError( paradoxData );
					}
				}
				else if ( paradoxData.Contains( "result" ) && paradoxData["result"] as string == "Failure" )
				{
					data = String.Format( "cloud services error [{0}:{1}]",
						paradoxData.Contains( "errorCode" ) ? paradoxData["errorCode"] : "null",
						paradoxData.Contains( "errorMessage" ) ? paradoxData["errorMessage"] : "null" );
				}
				else
				{
					data = LogError( paradoxData );
				}
			}
			else
			{
				data = LogError( paradoxData );
			}
			return false;
		}
		/// <summary>
		/// Like ValidateParadoxData, but needs only result OK, and on success gives an empty
		/// errorMsg instead of a value.
		/// </summary>
		public static bool ValidateParadoxResult(bool requestResult, IDictionary paradoxData, out string errorMsg)
		{
			if (requestResult)
			{
				if (paradoxData.Contains("result") && paradoxData["result"] as string == "OK")
				{
					errorMsg = "";
					return true;
				}
				else
				{
					errorMsg =  LogError(paradoxData);
				}
			}
			else
			{
				errorMsg =  LogError(paradoxData);
			}
			return false;
		}
		

		/// <summary>
		/// Puts each entry's value on its own line in the dictionary's enumeration order and
		/// ignores the keys; for a failed send, this is the single message followed by a newline.
		/// </summary>
		private static string LogError( IDictionary paradoxData )
		{
			if ( paradoxData == null )
			{
				return "Returned data is null?";
			}
	      	System.Text.StringBuilder content = new System.Text.StringBuilder();
	       	foreach (DictionaryEntry keyValuePair in paradoxData)
	        {
	         content.AppendLine(Convert.ToString(keyValuePair.Value));
	        }
	      	return content.ToString();
		}
	}
}
