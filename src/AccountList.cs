/*
 * Keeps an ordered list of account ids that may hold duplicates, and serializes it to a dictionary
 * keyed by position (0, 1, 2 and so on), each value being that account's own dictionary. The
 * dictionary constructor reads the same layout back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MagickaServerUtil
{
    public class AccountList
    {
        public List<AccountId> Accounts { get; private set; }

        /// <summary>
        /// Keys must run from 0 to Count minus 1 with no gap, or the lookup throws.
        /// </summary>
        public AccountList(Dictionary<byte, object> dictionary)
        {
            Accounts = new List<AccountId>(dictionary.Count);
            for ( byte i = 0; i < dictionary.Count; ++i )
            {
                Accounts.Add( new AccountId( (Dictionary<byte, object>)dictionary[i] ) );
            }
            
        }
        public AccountList( AccountId[] accounts )
        {
            Accounts = new List<AccountId>( accounts );
        }
        public bool Contains( AccountId id )
        {
            for ( int i = 0; i < Accounts.Count; i++ )
            {
                if ( Accounts[i] == id )
                    return true;
            }
            return false;
        }
        public void Add( AccountId id )
        {
            Accounts.Add( id );
        }
        public void Remove( AccountId id )
        {
            // List.Remove uses the overridden Equals, so only the first entry with the same Guid
            // is removed and any further duplicates stay.
            Accounts.Remove( id );
        }

        public Dictionary<byte, object> ToDictionary()
        {
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>( Accounts.Count );
            for ( byte i = 0; i < Accounts.Count; ++i )
            {
                dictionary.Add( i, Accounts[i].ToDictionary() );
            }
            return dictionary;
        }
    }
}
