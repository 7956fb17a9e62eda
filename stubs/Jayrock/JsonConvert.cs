// Stands in for the Jayrock JSON library, which no package registry here serves: only the call
// the library makes, handed on to System.Text.Json. A JSON object comes back as an IDictionary.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Jayrock.Json.Conversion
{
    public static class JsonConvert
    {
        /// <summary>
        /// The type argument is ignored here, unlike Jayrock, which imports the text as the
        /// requested type; the result's shape follows only the JSON itself.
        /// </summary>
        public static object Import( Type type, string text )
        {
            using ( JsonDocument document = JsonDocument.Parse( text ) )
            {
                return Import( document.RootElement );
            }
        }

        private static object Import( JsonElement element )
        {
            switch ( element.ValueKind )
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> members = new Dictionary<string, object>();
                    foreach ( JsonProperty member in element.EnumerateObject() )
                    {
                        members[member.Name] = Import( member.Value );
                    }
                    return members;
                case JsonValueKind.Array:
                    List<object> items = new List<object>();
                    foreach ( JsonElement item in element.EnumerateArray() )
                    {
                        items.Add( Import( item ) );
                    }
                    return items;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long number;
                    return element.TryGetInt64( out number ) ? number : (object)element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
