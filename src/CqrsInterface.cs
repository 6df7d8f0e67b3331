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
        /// <summary>
        /// Implementations must return an instance of T built from the given string.
        /// </summary>
        T Deserialize<T>(String data);
    }
    public interface ICqrsInterface
    {
        /// <summary>
        /// The generic overloads return the service response as T; the others return it as a string
        /// or ImportDto.
        /// </summary>
        String Import(ImportDto data);
        T Import<T>(ImportDto data);
        ImportDto Query(QueryDto query);
        Task<String> ImportAsync(ImportDto data);
        Task<T> ImportAsync<T>(ImportDto data);
        Task<ImportDto> QueryAsync(QueryDto query);
        T Query<T>(QueryDto query);
        Task<T> QueryAsync<T>(QueryDto query);
        /// <summary>
        /// Takes the file as a string and returns the service's upload record.
        /// </summary>
        FileUploadDto UploadFile(String file);
    }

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
}
