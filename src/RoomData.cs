/*
 * Describes one room: host, players, addresses, region, name, state and slot counts. It converts
 * to and from a dictionary whose byte keys a counter hands out in sequence. Because the player
 * list sits in the middle, the key of every later field shifts with the player count, so the
 * constructor and ToDictionary must keep exactly the same order. CreateDefault gives a value whose
 * lists, addresses and name are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;

namespace MagickaServerUtil
{
    public struct RoomData
    {
        public List<PlayerData> Players;
        public PlayerData Host;
        public long Id;
        /// <summary>
        /// Gentlemen and Jerks are neither written by ToDictionary nor read by the dictionary
        /// constructor, so after a round trip through the dictionary both are null.
        /// </summary>
        public AccountList Gentlemen;
        public AccountList Jerks;
        public IPAddress PublicIP;
        public IPAddress PrivateIP;
        public Region Region;
        public string Name;
        public Data.RoomState State;
        public byte NumFreeSlots;
        public byte NumGentleSlots;

        public RoomData( Dictionary<byte, object> dictionary ) : this()
        {
            byte iDictPos = 0;
            PrivateIP = new IPAddress( dictionary[iDictPos++] as byte[] );
            PublicIP = new IPAddress( dictionary[iDictPos++] as byte[] );
            Host = new PlayerData( (Dictionary<byte, object>)dictionary[iDictPos++] );
            // The count is stored as a boxed int, which Players.Count provides in ToDictionary, so
            // this unboxing needs exactly int.
            int numPlayers = (int)dictionary[iDictPos++];
            Players = new List<PlayerData>( numPlayers );
            // With two players, keys 4 and 5 hold them, Id comes from key 6 and NumGentleSlots
            // from key 11.
            for ( int i = 0; i < numPlayers; ++i )
            {
                Players.Add( new PlayerData( (Dictionary<byte, object>)dictionary[iDictPos++] ) );
            }
            Id = (long)dictionary[iDictPos++];
            // State was written as a byte, and unboxing it to RoomState works because that enum's
            // underlying type is byte.
            State = (Data.RoomState)dictionary[iDictPos++];
            Region = (Region)dictionary[iDictPos++];
            Name = (string)dictionary[iDictPos++];
            NumFreeSlots = (byte)dictionary[iDictPos++];
            NumGentleSlots = (byte)dictionary[iDictPos++];
        }

        public Dictionary<byte, object> ToDictionary()
        {
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
            byte iDictPos = 0;
            // GetAddressBytes gives 4 bytes for IPv4 or 16 for IPv6, and the constructor's
            // IPAddress(byte[]) accepts either length.
            dictionary.Add( iDictPos++, PrivateIP.GetAddressBytes() );
            dictionary.Add( iDictPos++, PublicIP.GetAddressBytes() );
            dictionary.Add( iDictPos++, Host.ToDictionary() );
            dictionary.Add( iDictPos++, Players.Count );
            for ( int i = 0; i < Players.Count; ++i )
            {
                // iDictPos is a byte and ten keys surround the players, so with more than 246
                // players it wraps and Add throws on a repeated key.
                dictionary.Add( iDictPos++, Players[i].ToDictionary() );
            }
            dictionary.Add( iDictPos++, Id );
            dictionary.Add( iDictPos++, (byte)State );
            dictionary.Add( iDictPos++, (byte)Region );
            dictionary.Add( iDictPos++, Name );
            dictionary.Add( iDictPos++, NumFreeSlots );
            dictionary.Add( iDictPos++, NumGentleSlots );
            return dictionary;
        }

        public static RoomData CreateDefault()
        {
            RoomData data = new RoomData();
            data.Players = new List<PlayerData>();
            data.Host = new PlayerData();
            data.Id = -1;
            data.Gentlemen = new AccountList( new AccountId[] { AccountId.Invalid } );
            data.Jerks = new AccountList( new AccountId[] { AccountId.Invalid } );
            data.PublicIP = IPAddress.None;
            data.PrivateIP = IPAddress.None;
            data.Region = Region.English;
            data.Name = string.Empty;
            data.State = Data.RoomState.Undefined;
            data.NumFreeSlots = 0;
            data.NumGentleSlots = 0;
            return data;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(PrivateIP.ToString());
            sb.AppendLine(PublicIP.ToString());
            sb.AppendLine(Host.ToString());
            sb.AppendLine("{");
            for (int i = 0; i < Players.Count; i++)
            {
                sb.Append("   ");
                sb.AppendLine(Players[i].ToString());
            }
            sb.AppendLine("}");
            sb.AppendLine(Id.ToString());
            sb.AppendLine(State.ToString());
            sb.AppendLine(Region.ToString());
            sb.AppendLine(Name);
            sb.AppendLine(State.ToString());
            sb.AppendLine(NumFreeSlots.ToString());
            sb.AppendLine(NumGentleSlots.ToString());
            return sb.ToString();
        }
    }
}
