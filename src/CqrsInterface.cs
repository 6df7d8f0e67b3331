/*
 * Sends import, query and file-upload requests as HTTP POSTs through one shared HttpClient and
 * turns the response text back into objects. Requests are written to JSON by an ISerializer, and
 * most responses are read back through it too. Each asynchronous method funnels into PostAsync.
 * Each synchronous method blocks on the matching asynchronous call, and UploadFile blocks on
 * PostAsync itself. The paths are relative, so the HttpClient must already have a BaseAddress set.
 */
using Tallenex.InfiniBim.SyncApi.DTO.Imports;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Tallenex.InfiniBim.SyncApi
{
    public interface ISerializer
    {
        String Serialize(Object data);
        T Deserialize<T>(String data);
    }
    public interface ICqrsInterface
    {
        String Import(ImportDto data);
        T Import<T>(ImportDto data);
        ImportDto Query(QueryDto query);
        Task<String> ImportAsync(ImportDto data);
        Task<T> ImportAsync<T>(ImportDto data);
        Task<ImportDto> QueryAsync(QueryDto query);
        T Query<T>(QueryDto query);
        Task<T> QueryAsync<T>(QueryDto query);
        FileUploadDto UploadFile(String file);
    }

    /// <summary>
    /// Uses Newtonsoft.Json with default settings, so the JsonProperty attributes and null-handling
    /// options on the DTOs decide the wire format.
    /// </summary>
    public class Serializer : ISerializer
    {
        public String Serialize(Object data)
        {
            return JsonConvert.SerializeObject(data);
        }

        public T Deserialize<T>(String data)
        {
            return JsonConvert.DeserializeObject<T>(data);
        }
    }

    public class CqrsInterface : ICqrsInterface
    {
        private readonly HttpClient client;
        private readonly ISerializer serializer;

        public CqrsInterface(HttpClient client, ISerializer serializer)
        {
            this.client = client;
            this.serializer = serializer;
        }

        public String Import(ImportDto data)
        {
            // Blocks the calling thread until the POST completes; a call from a context that waits
            // on its own thread for the continuation can deadlock.
            return ImportAsync(data).GetAwaiter().GetResult();
        }

        public T Import<T>(ImportDto data)
        {
            return ImportAsync<T>(data).GetAwaiter().GetResult();
        }

        public ImportDto Query(QueryDto query)
        {
            return QueryAsync(query).GetAwaiter().GetResult();
        }

        public T Query<T>(QueryDto query)
        {
            return QueryAsync<T>(query).GetAwaiter().GetResult();
        }

        public Task<String> ImportAsync(ImportDto data)
        {
            // Returns the raw response body; the generic overload deserializes the same text
            // instead.
            return PostAsync("import", serializer.Serialize(data), "application/json");
        }

        public async Task<T> ImportAsync<T>(ImportDto data)
        {
            return serializer.Deserialize<T>(await ImportAsync(data));
        }

        public Task<ImportDto> QueryAsync(QueryDto query)
        {
            // Reads the query response as an ImportDto, the same shape that is sent to import.
            return QueryAsync<ImportDto>(query);
        }

        public async Task<T> QueryAsync<T>(QueryDto query)
        {
            return serializer.Deserialize<T>(await PostAsync("query", serializer.Serialize(query), "application/json"));
        }

        public FileUploadDto UploadFile(String file)
        {
            // The string itself becomes the text/plain request body; it is not opened as a file
            // path.
            return serializer.Deserialize<FileUploadDto>(PostAsync("upload", file, "text/plain").GetAwaiter().GetResult());
        }

        /// <summary>
        /// The status code is not inspected here, so the body text is returned for any status and
        /// goes to the caller or deserializer as-is.
        /// </summary>
        private async Task<String> PostAsync(String path, String body, String mediaType)
        {
            var response = await client.PostAsync(path, new StringContent(body, System.Text.Encoding.UTF8, mediaType));
            return await response.Content.ReadAsStringAsync();
        }
    }
}
