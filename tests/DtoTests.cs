/*
 * Checks DTO behaviour through the same Serializer the client uses. It covers the element indexer,
 * the required element id, which fields get written, and whether an import survives a
 * serialise-then-read round trip.
 */
using Newtonsoft.Json;
using Tallenex.InfiniBim.SyncApi.DTO.Imports;
using Tallenex.InfiniBim.SyncApi.DTO.Mappings;
using Xunit;

namespace Tallenex.InfiniBim.SyncApi.Tests
{
    public class DtoTests
    {
        private readonly Serializer serializer = new Serializer();

        [Fact]
        public void IndexerGivesFirstMatchOrUnstoredPlaceholder()
        {
            var first = new ParamDto() { Key = "a", Value = "1" };
            var element = new SyncElementDto() { UniqueId = "e", Params = new[] { first, new ParamDto() { Key = "a", Value = "2" } } };

            // With two params keyed "a", the indexer returns the first match by reference.
            Assert.Same(first, element["a"]);
            // For an absent key it builds a new placeholder carrying that key, but Params still
            // holds two entries, so nothing is added.
            var missing = element["b"];
            Assert.Equal("b", missing.Key);
            Assert.Equal("???", missing.Value);
            Assert.Equal(2, element.Params.Length);
        }

        [Fact]
        public void ElementWithoutIdFailsToDeserialise()
        {
            // Element JSON with params but no "id" is rejected, so an id is required when reading.
            Assert.Throws<JsonSerializationException>(() => serializer.Deserialize<SyncElementDto>("{\"params\":[]}"));
        }

        [Fact]
        public void SystemAndQueryWriteOnlyWhatIsSet()
        {
            Assert.Equal("{\"title\":\"T\"}", serializer.Serialize(new SystemDto() { Title = "T" }));
            // Unset values are handled differently per field: query_type is written as null and
            // include_elements as false, while the null ElementIds is left out entirely.
            Assert.Equal("{\"project_id\":\"p\",\"query_type\":null,\"include_elements\":false}", serializer.Serialize(new QueryDto() { ProjectId = "p" }));
        }

        [Fact]
        public void ImportReadBackKeepsCategoriesElementsAndParams()
        {
            var data = new ImportDto()
            {
                ProjectId = "p",
                Categories = new[] { new SyncCategoryDto() { CategoryName = "Walls", Elements = new[] { new SyncElementDto() { UniqueId = "w1", Params = new[] { new ParamDto() { Key = "Height", Value = "3" } } } } } }
            };

            // Category name, element id and parameter values all come back intact from JSON.
            var back = serializer.Deserialize<ImportDto>(serializer.Serialize(data));

            Assert.Equal("p", back.ProjectId);
            Assert.Equal("Walls", back.Categories[0].CategoryName);
            Assert.Equal("w1", back.Categories[0].Elements[0].UniqueId);
            Assert.Equal("3", back.Categories[0].Elements[0]["Height"].Value);
        }
    }
}
