/*
 * Checks that each data type survives its dictionary wire form: ToDictionary, then the constructor
 * that takes that dictionary, must give back an equal value. Equality is pinned down as well:
 * AccountId compares its Guid, and PlayerData compares only the account id, ignoring the nick.
 * RoomData is checked field by field, both for a filled room and for the default one. Hash is
 * checked against one fixed digest.
 */
using System;
using System.Collections.Generic;
using System.Net;
using MagickaServerUtil;
using Xunit;

namespace MagickaServerUtil.Tests
{
    public class DataTests
    {
        [Fact]
        public void AccountIdGoesThroughItsWireFormAndComparesTheGuid()
        {
            AccountId id = new AccountId( Guid.NewGuid() );
            AccountId back = new AccountId( id.ToDictionary() );
            // ==, != and Equals(object) are asserted separately because each is its own member and
            // could disagree with the others.
            Assert.True( back == id );
            Assert.False( back != id );
            Assert.True( back.Equals( (object)id ) );
            // A fresh Guid must differ from AccountId.Invalid under both != and Equals.
            Assert.True( id != AccountId.Invalid );
            Assert.False( id.Equals( (object)AccountId.Invalid ) );
        }

        [Fact]
        public void AccountListContainsAddsRemovesAndKeepsItsOrderOnTheWire()
        {
            AccountId first = new AccountId( Guid.NewGuid() );
            AccountId second = new AccountId( Guid.NewGuid() );
            AccountList list = new AccountList( new AccountId[] { first } );
            Assert.False( list.Contains( second ) );
            list.Add( second );
            Assert.True( list.Contains( second ) );
            // Assert.Equal compares the two sequences element by element in order, so this proves
            // both that Add appends after first and that the wire form keeps that order.
            Assert.Equal( new[] { first, second }, new AccountList( list.ToDictionary() ).Accounts );
            // Remove is checked only through Contains, not through the order of what is left.
            list.Remove( first );
            Assert.False( list.Contains( first ) );
        }

        [Fact]
        public void PlayerDataGoesThroughItsWireFormAndEqualsByAccountId()
        {
            PlayerData player = new PlayerData( new AccountId( Guid.NewGuid() ), "nick" );
            PlayerData back = new PlayerData( player.ToDictionary() );
            Assert.Equal( "nick", back.Nick );
            Assert.True( back == player );
            // The same id with another nick still compares equal, and the next line shows that the
            // same nick with another id does not.
            Assert.True( new PlayerData( player.Id, "other nick" ) == player );
            Assert.True( new PlayerData( new AccountId( Guid.NewGuid() ), "nick" ) != player );
        }

        [Fact]
        public void RoomDataGoesThroughItsWireFormWithEveryField()
        {
            RoomData room = RoomData.CreateDefault();
            room.PrivateIP = IPAddress.Parse( "10.0.0.2" );
            room.PublicIP = IPAddress.Parse( "203.0.113.5" );
            room.Host = new PlayerData( new AccountId( Guid.NewGuid() ), "host" );
            room.Players.Add( new PlayerData( new AccountId( Guid.NewGuid() ), "one" ) );
            room.Players.Add( new PlayerData( new AccountId( Guid.NewGuid() ), "two" ) );
            room.Id = 42;
            room.State = Data.RoomState.WorldMap;
            room.Region = Region.Swedish;
            room.Name = "room";
            room.NumFreeSlots = 3;
            room.NumGentleSlots = 1;

            // The default room goes through the same checks, so whatever CreateDefault leaves in
            // each field must survive the round trip too.
            foreach ( RoomData sent in new[] { room, RoomData.CreateDefault() } )
            {
                RoomData back = new RoomData( sent.ToDictionary() );
                Assert.Equal( sent.PrivateIP, back.PrivateIP );
                Assert.Equal( sent.PublicIP, back.PublicIP );
                Assert.Equal( sent.Host, back.Host );
                // Host's equality looks only at the account id, so the nick needs its own
                // assertion; this also needs CreateDefault to give a non-null Host, or the line
                // throws NullReferenceException.
                Assert.Equal( sent.Host.Nick, back.Host.Nick );
                // Players are compared in order using PlayerData equality, so only their ids and
                // order are checked, not their nicks.
                Assert.Equal( sent.Players, back.Players );
                Assert.Equal( sent.Id, back.Id );
                Assert.Equal( sent.State, back.State );
                Assert.Equal( sent.Region, back.Region );
                Assert.Equal( sent.Name, back.Name );
                Assert.Equal( sent.NumFreeSlots, back.NumFreeSlots );
                Assert.Equal( sent.NumGentleSlots, back.NumGentleSlots );
            }
        }

        [Fact]
        public void HashIsTheSaltedSha256InLowerCaseHex()
        {
            // Any change in how Hash builds its digest changes this fixed 64-character lower-case
            // hex string and fails the test.
            Assert.Equal( "d369433c4cb060f9106118f2a27cb6283defc9e08e06fa5d50adfe2c03ba7cd1", Hashing.Hash( "secret" ) );
        }
    }
}
