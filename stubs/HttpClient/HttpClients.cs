// Stand-in for the HttpClient helper library used by share_control: a synchronous form POST
// (System.Net.Http) and a flat JSON object read into a string dictionary (System.Text.Json).
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using NetHttpClient = System.Net.Http.HttpClient;

namespace HttpClient
{
    public class HttpClients
    {
        public ResultResponse OpenPostUrl(string url, Dictionary<string, string> headers, Dictionary<string, string> param)
        {
            using NetHttpClient http = new NetHttpClient();
            using HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = new FormUrlEncodedContent(param);
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            using HttpResponseMessage response = http.Send(request);
            return new ResultResponse(response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
        }

        // Strings give their value, every other JSON value its JSON text.
        public Dictionary<string, string> JsonToDict(string json)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            using JsonDocument doc = JsonDocument.Parse(json);
            foreach (JsonProperty property in doc.RootElement.EnumerateObject())
            {
                JsonElement value = property.Value;
                dict[property.Name] = value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
            }
            return dict;
        }
    }

    public class ResultResponse
    {
        readonly byte[] body;

        public ResultResponse(byte[] body)
        {
            this.body = body;
        }

        public string GetContent(string encoding)
        {
            return Encoding.GetEncoding(encoding).GetString(body);
        }
    }
}
