/*
 * Wraps a Guid as an account identifier that compares and hashes by that Guid alone. It converts
 * to and from a byte-keyed dictionary whose key 0 holds the Guid's 16 bytes, the form PlayerData
 * nests inside its own dictionary.
 */
using System;
using System.Collections.Generic;

namespace MagickaServerUtil
{
    public struct AccountId
    {
        public static readonly AccountId Invalid = new AccountId( Guid.Empty );
        public Guid Id { get; private set; }
        /// <summary>
        /// Expects a byte array under key 0; a missing key, or an array that is not 16 bytes long,
        /// makes this throw.
        /// </summary>
        public AccountId( Dictionary<byte, object> dictionary ) : this()
        {
            this.Id = new Guid( (byte[])dictionary[(byte)0] );
        }
        public AccountId( Guid id ) : this()
        {
            this.Id = id;
        }
        public Dictionary<byte, object> ToDictionary()
        {
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
            dictionary.Add( (byte)0, Id.ToByteArray() );
            return dictionary;
        }
        public override int GetHashCode()
        {
            return Id.GetHashCode();
            
        }
        /// <summary>
        /// Only a boxed AccountId with the same Guid is equal; any other type, including a bare
        /// Guid, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ( obj is AccountId )
            {
                if ( ((AccountId)obj).Id == Id )
                {
                    return true;
                }
            }
            return false;
        }
        public override string ToString()
        {
            return Id.ToString();
        }
        public static bool operator ==(AccountId lhs, AccountId rhs)
        {
            return lhs.Id == rhs.Id;
        }
        public static bool operator !=(AccountId lhs, AccountId rhs)
        {
            return lhs.Id != rhs.Id;
        }
    }
}
