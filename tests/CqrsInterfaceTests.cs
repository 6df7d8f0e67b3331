/*
 * Tests the client wrapper without a network by giving its HttpClient a handler that records the
 * request and answers with a preset string. Each test sets that answer, calls one method, and then
 * checks three things: the request path under the base address, the body that was sent, and how
 * the reply was read back.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Tallenex.InfiniBim.SyncApi.DTO.Imports;
using Xunit;

namespace Tallenex.InfiniBim.SyncApi.Tests
{
    public class CqrsInterfaceTests
    {
        private class RecordingHandler : HttpMessageHandler
        {
            public String Answer = null;
            public String Path = null;
            public String Body = null;

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // Only the latest request is kept, because each call overwrites Path and Body; so
                // the assertions after a second call see only that call.
                Path = request.RequestUri.AbsolutePath;
                Body = await request.Content.ReadAsStringAsync();
                return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(Answer) };
            }
        }

        private readonly Serializer serializer = new Serializer();
        private readonly RecordingHandler handler = new RecordingHandler();
        private readonly CqrsInterface cqrs;

        public CqrsInterfaceTests()
        {
            // The trailing slash on the base address matters, because the assertions expect paths
            // such as /api/import, and a relative URI keeps the /api/ segment only when the base
            // ends with a slash.
            cqrs = new CqrsInterface(new HttpClient(handler) { BaseAddress = new Uri("http://sync.test/api/") }, serializer);
        }

        [Fact]
        public void ImportPostsJsonAndReturnsBody()
        {
            var data = new ImportDto() { ProjectId = "p" };
            handler.Answer = "{\"project_id\":\"stored\"}";

            // Import without a type argument hands back the raw reply body unchanged, whatever the
            // service answered.
            Assert.Equal(handler.Answer, cqrs.Import(data));
            Assert.Equal("/api/import", handler.Path);
            Assert.Equal(serializer.Serialize(data), handler.Body);
            // The reply names project "stored" while "p" was sent, so this proves the typed
            // overload deserialises the answer rather than echoing its input.
            Assert.Equal("stored", cqrs.Import<ImportDto>(data).ProjectId);
        }

        [Fact]
        public void QueryPostsJsonAndReadsImportDto()
        {
            var query = new QueryDto() { ProjectId = "p", ElementIds = new[] { "w1" } };
            handler.Answer = "{\"project_id\":\"p\",\"categories\":[{\"CategoryName\":\"Walls\",\"Elements\":[{\"id\":\"w1\",\"params\":[{\"key\":\"Height\",\"value\":\"3\"}]}]}]}";

            var answer = cqrs.Query(query);

            Assert.Equal("/api/query", handler.Path);
            // The query travels as the same Serializer's JSON, and the reply is read as an
            // ImportDto whose elements support lookup by parameter key.
            Assert.Equal(serializer.Serialize(query), handler.Body);
            Assert.Equal("Walls", answer.Categories[0].CategoryName);
            Assert.Equal("3", answer.Categories[0].Elements[0]["Height"].Value);
        }

        [Fact]
        public void UploadFilePostsTextAndReadsRecord()
        {
            handler.Answer = "{\"id\":\"abc\",\"size\":5}";

            var record = cqrs.UploadFile("hello");

            Assert.Equal("/api/upload", handler.Path);
            // The uploaded text is sent as the plain body, not wrapped as a JSON string, while the
            // reply is read as a record with id and size.
            Assert.Equal("hello", handler.Body);
            Assert.Equal("abc", record.Id);
            Assert.Equal(5, record.Size);
        }
    }
}
