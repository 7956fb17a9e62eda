using System.Collections;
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
            Assert.Equal( "", data );
        }

        [Fact]
        public void AFailureReplyGivesTheErrorCodeAndMessage()
        {
            string data;
            IDictionary reply = Parse( "{\"result\":\"Failure\",\"errorCode\":404,\"errorMessage\":\"gone\"}" );
            Assert.False( HttpRequest.ValidateParadoxData( true, reply, out data ) );
            Assert.Equal( "cloud services error [404:gone]", data );
            Assert.False( HttpRequest.ValidateParadoxResult( true, reply, out data ) );
        }

        [Fact]
        public void AFailedRequestWithNoDataSaysSo()
        {
            string data;
            Assert.False( HttpRequest.ValidateParadoxData( false, null, out data ) );
            Assert.Equal( "Returned data is null?", data );
            Assert.False( HttpRequest.ValidateParadoxResult( false, null, out data ) );
            Assert.Equal( "Returned data is null?", data );
        }
    }
}
