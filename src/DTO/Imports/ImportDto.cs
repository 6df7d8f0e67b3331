/*
 * Defines the JSON payloads for import, query and upload calls, mapped with Newtonsoft.Json
 * attributes. JsonProperty names set the wire keys. Members marked NullValueHandling.Ignore are
 * left out when null, so callers fill only the sections they need. Members without that option,
 * such as the project_id fields, are written as JSON null. SystemDto can hold child SystemDto
 * items under "elements", which forms a tree.
 */
using Tallenex.InfiniBim.SyncApi.DTO.Mappings;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace Tallenex.InfiniBim.SyncApi.DTO.Imports
{
    /// <summary>
    /// A body with only ProjectId "p" and Relations set serializes to just the keys project_id and
    /// relations, because the other three null arrays are dropped.
    /// </summary>
    public class ImportDto
    {
        [JsonProperty("project_id")]
        public String ProjectId = null;

        [JsonProperty("categories", NullValueHandling = NullValueHandling.Ignore)]
        public SyncCategoryDto[] Categories = null;

        [JsonProperty("relations", NullValueHandling = NullValueHandling.Ignore)]
        public RelationDto[] Relations = null;

        [JsonProperty("systems", NullValueHandling = NullValueHandling.Ignore)]
        public SystemDto[] Systems = null;

        [JsonProperty("system_types", NullValueHandling = NullValueHandling.Ignore)]
        public SystemTypeDto[] SystemTypes = null;
    }

    /// <summary>
    /// Read from the upload response; if "size" is absent, Size keeps its default of 0.
    /// </summary>
    public class FileUploadDto
    {
        [JsonProperty("id")]
        public String Id = null;

        [JsonProperty("size")]
        public int Size;
    }

    /// <summary>
    /// IncludeElements has no null handling and is a bool, so include_elements is always written,
    /// as false unless set.
    /// </summary>
    public class QueryDto {
        [JsonProperty("project_id")]
        public String ProjectId = null;

        [JsonProperty("query_type")]
        public String QueryType = null;

        [JsonProperty("definitions", NullValueHandling = NullValueHandling.Ignore)]
        public DefinitionDto[] Defionitions = null;

        [JsonProperty("definition_keys", NullValueHandling = NullValueHandling.Ignore)]
        public String[] DefionitionKeys = null;

        [JsonProperty("element_ids", NullValueHandling = NullValueHandling.Ignore)]
        public String[] ElementIds = null;

        [JsonProperty("elements", NullValueHandling = NullValueHandling.Ignore)]
        public String[] Elements = null;

        [JsonProperty("element_query", NullValueHandling = NullValueHandling.Ignore)]
        public ElementQuery ElementQuery = null;

        [JsonProperty("system_query", NullValueHandling = NullValueHandling.Ignore)]
        public SystemQuery SystemQuery { get; set; } = null;

        /// <summary>
        /// Uses the ElementQuery type, like ElementQuery above, but is written under the key
        /// "definition".
        /// </summary>
        [JsonProperty("definition", NullValueHandling = NullValueHandling.Ignore)]
        public ElementQuery Definition = null;

        [JsonProperty("include_elements")]
        public bool IncludeElements { get; set; }

        [JsonProperty("classes", NullValueHandling = NullValueHandling.Ignore)]
        public ElementClassificationRecord[] Classes = null;

    }

    /// <summary>
    /// None of the members ignore nulls, so unset ends are written as null.
    /// </summary>
    public class RelationDto
    {
        [JsonProperty("source")]
        public String SourceElementId = null;

        [JsonProperty("destination")]
        public String DestinationElementId = null;

        [JsonProperty("type")]
        public String Type = null;
    }
    /// <summary>
    /// Has no JsonProperty attributes, so the keys are the member names CategoryName and Elements,
    /// and nulls are written.
    /// </summary>
    public class SyncCategoryDto {
        public String CategoryName = null;
        public SyncElementDto[] Elements = null;
    }

    public class SyncElementDto
    {
        /// <summary>
        /// Required.Always makes Newtonsoft throw if "id" is missing or null when reading, and also
        /// when this property is null while writing.
        /// </summary>
        [JsonProperty("id", Required = Required.Always)]
        public String UniqueId { get; set; }

        [JsonProperty("params")]
        public ParamDto[] Params = null;

        [JsonProperty("sync_action")]
        public String Action = null;

        [JsonProperty("source", NullValueHandling = NullValueHandling.Ignore)]
        public String Source { get; set; } = null;

        /// <summary>
        /// Newtonsoft skips indexers, so this is a code-only helper. It returns the first ParamDto
        /// whose Key equals name, so a later duplicate is never returned. On a miss it builds a new
        /// ParamDto with that Key and Value "???" and does not add it to Params. For example, an
        /// element with a single "A" param indexed with "B" gives a new "B" entry, and changes to
        /// that entry are not kept on the element.
        /// </summary>
        public ParamDto this[string name]
        {
            get
            {
                var existing = Params.FirstOrDefault(x=>x.Key == name);
                if (existing != null) return existing;
                else return new ParamDto() { Value = "???", Key = name };
            }
        }
    }

    /// <summary>
    /// Every member has both ignore options; for these reference types the default is null, so a
    /// member is left out exactly when it is null.
    /// </summary>
    public class SystemDto 
    {
        [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String Id { get; set; } = null;

        [JsonProperty("code", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String Code { get; set; } = null;
        
        [JsonProperty("parent", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String ParentId { get; set; } = null;
               
        [JsonProperty("title", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String Title { get; set; } = null;
        
        [JsonProperty("category", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String Category { get; set; } = null;
        
        [JsonProperty("description", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String Description { get; set; } = null;
        
        [JsonProperty("action", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String Action { get; set; } = null;
        
        [JsonProperty("element_ids", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String[] ElementIds { get; set; } = null;
        
        /// <summary>
        /// ParentRelationType is written under the key "type", not under its member name.
        /// </summary>
        [JsonProperty("type", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String ParentRelationType { get; set; } = null;

        /// <summary>
        /// The same SystemDto type is used for child entries, so a system can carry nested
        /// subsystems to any depth.
        /// </summary>
        [JsonProperty("elements", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public SystemDto[] Elements = null;
    }

    /// <summary>
    /// When both members are null this serializes to an empty object.
    /// </summary>
    public class SystemQuery
    {
        [JsonProperty("system_type", NullValueHandling = NullValueHandling.Ignore)]
        public String SystemType = null;

        [JsonProperty("system_id", NullValueHandling = NullValueHandling.Ignore)]
        public String SystemId = null;
    }

    public class SystemTypeDto
    {
        [JsonProperty("name", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String Name { get; set; } = null;

        [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String Id { get; set; } = null;

        [JsonProperty("action", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public String Action { get; set; } = null;
    }


    /// <summary>
    /// Update and delete have the implicit values 0 and 1. The Action members above are strings, so
    /// these names are not written through them.
    /// </summary>
    public enum SyncAction
    {
        Update, delete
    }
}
