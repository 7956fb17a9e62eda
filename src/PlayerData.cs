/*
 * Pairs an AccountId with a nickname and identifies a player by the id alone. It converts to a
 * dictionary whose key 0 holds the nested AccountId dictionary and key 1 the nickname, the form
 * RoomData uses for the host and for each player.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MagickaServerUtil
{
    [System.Serializable]
    public struct PlayerData
    {
        /// <summary>
        /// Builds a new value on every read, pairing AccountId.Invalid with a fixed nickname.
        /// </summary>
        public static PlayerData InvalidUser
        {
            get
            {
                return new PlayerData( AccountId.Invalid, "INVALIDUSER" );
            }
        }
        public AccountId Id;
        public string Nick;

        public PlayerData(AccountId id, string nick)
        {
            this.Id = id;
            this.Nick = nick;
        }
        public PlayerData( Dictionary<byte, object> dictionary )
        {
            this.Id = new AccountId( (Dictionary<byte, object>)dictionary[(byte)0] );
            this.Nick = (string)dictionary[(byte)1];
        }

        public Dictionary<byte, object> ToDictionary()
        {
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
            dictionary.Add( (byte)0, Id.ToDictionary() );
            dictionary.Add( (byte)1, Nick );
            return dictionary;
        }

        public override bool Equals(object obj)
        {
            if (obj is PlayerData)
            {
                return Equals( (PlayerData)obj );
            }
            return false;
        }
        /// <summary>
        /// Nick is ignored, so two values with the same Guid and different nicknames are equal;
        /// GetHashCode follows the same rule by hashing only the id.
        /// </summary>
        public bool Equals( PlayerData other )
        {
            return this.Id == other.Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        public static bool operator ==( PlayerData self, PlayerData other )
        {
            return self.Equals(other);
        }

        public static bool operator !=( PlayerData self, PlayerData other )
        {
            return !self.Equals(other);
        }

        public override string ToString()
        {
            return Nick + ", " + Id.ToString();
        }
    }
}
