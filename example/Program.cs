/*
 * Runs the client once against a sync service and prints each result. It imports two wall elements
 * for project "example", queries one of them back by id, then uploads a short text. The service
 * address is the first command-line argument, or a local default.
 */
using System;
using System.Net.Http;
using Tallenex.InfiniBim.SyncApi;
using Tallenex.InfiniBim.SyncApi.DTO.Imports;
using Tallenex.InfiniBim.SyncApi.DTO.Mappings;

var client = new HttpClient() { BaseAddress = new Uri(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/") };
var cqrs = new CqrsInterface(client, new Serializer());

var data = new ImportDto()
{
    ProjectId = "example",
    Categories = new[]
    {
        new SyncCategoryDto()
        {
            CategoryName = "Walls",
            Elements = new[]
            {
                new SyncElementDto() { UniqueId = "wall-1", Params = new[] { new ParamDto() { Key = "Height", Value = "3.0" } } },
                new SyncElementDto() { UniqueId = "wall-2", Params = new[] { new ParamDto() { Key = "Height", Value = "2.5" }, new ParamDto() { Key = "Material", Value = "Brick" } } }
            }
        }
    }
};
Console.WriteLine("Import: " + cqrs.Import(data));

var element = cqrs.Query(new QueryDto() { ProjectId = "example", ElementIds = new[] { "wall-2" } }).Categories[0].Elements[0];
// Width was never imported for wall-2, so the indexer returns an unstored placeholder instead of
// failing, as DtoTests checks.
Console.WriteLine($"Query {element.UniqueId}: Material = {element["Material"].Value}, Width = {element["Width"].Value}");

var record = cqrs.UploadFile("A short text for the sync service.");
Console.WriteLine($"Upload: id {record.Id}, size {record.Size}");
