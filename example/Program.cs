// The library's example: runs each of its jobs once. Arguments: the cloud services' URL and key.
using System;
using System.Collections;
using System.Net;
using System.Text;
using MagickaServerUtil;

namespace Example
{
    public static class Program
    {
        public static void Main( string[] args )
        {
            string url = args[0].TrimEnd( '/' ) + "/";
            string key = args[1];

            RoomData room = RoomData.CreateDefault();
            room.PrivateIP = IPAddress.Parse( "10.0.0.2" );
            room.PublicIP = IPAddress.Parse( "203.0.113.5" );
            room.Host = new PlayerData( new AccountId( Guid.NewGuid() ), "host" );
            room.Players.Add( new PlayerData( new AccountId( Guid.NewGuid() ), "first guest" ) );
            room.Players.Add( new PlayerData( new AccountId( Guid.NewGuid() ), "second guest" ) );
            room.Id = 1;
            room.State = MagickaServerUtil.Data.RoomState.Lobby;
            room.Region = Region.English;
            room.Name = "example room";
            room.NumFreeSlots = 2;
            room.NumGentleSlots = 1;
            Console.WriteLine( "Room after its wire form:" );
            // ToDictionary is turned straight back into a RoomData and printed, so the output
            // shows the fields as they come out of the wire form.
            Console.WriteLine( new RoomData( room.ToDictionary() ) );

            // The list starts with only the host's id, and the guest's id is a fresh Guid, so the
            // two Contains calls show the list before and after Add.
            AccountList friends = new AccountList( new AccountId[] { room.Host.Id } );
            AccountId guest = room.Players[0].Id;
            Console.WriteLine( "Contains guest before Add: " + friends.Contains( guest ) );
            friends.Add( guest );
            Console.WriteLine( "Contains guest after Add: " + friends.Contains( guest ) );

            Console.WriteLine( "Hash of \"secret\": " + Hashing.Hash( "secret" ) );

            HttpRequest.HttpRequestData store = new HttpRequest.HttpRequestData();
            store.method = "POST";
            // The key goes into the Authorization header as given, with no scheme in front.
            store.headers.Add( "Authorization", key );
            store.contentType = "text/plain; charset=utf-8";
            store.payload = Encoding.UTF8.GetBytes( "text stored by the example" );
            IDictionary reply;
            Console.WriteLine( "Stored: " + HttpRequest.SendHttpRequest( url + "example/text", store, out reply ) );

            // No method is set here, so this read uses whatever method HttpRequestData starts
            // with.
            HttpRequest.HttpRequestData read = new HttpRequest.HttpRequestData();
            read.headers.Add( "Authorization", key );
            string data;
            bool found = HttpRequest.SendParadoxDataRequest( url + "example/text", read, out data );
            Console.WriteLine( "Read back: " + found + ", " + data );
            // Nothing was ever stored at this path, so this line shows how a miss is reported
            // through found and data.
            found = HttpRequest.SendParadoxDataRequest( url + "example/nothing", read, out data );
            Console.WriteLine( "Path that holds nothing: " + found + ", " + data );
        }
    }
}
