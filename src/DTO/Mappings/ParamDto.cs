/*
 * Holds one element parameter as a key/value pair, written to JSON as "key" and "value"; the other
 * three classes declare no members.
 */
using Newtonsoft.Json;
using System;

namespace Tallenex.InfiniBim.SyncApi.DTO.Mappings
{
    public class ParamDto
    {
        [JsonProperty("key")]
        public String Key = null;

        [JsonProperty("value")]
        public String Value = null;
    }

    public class DefinitionDto
    {
    }

    public class ElementQuery
    {
    }

    public class ElementClassificationRecord
    {
    }
}
