// Stand-in for GraphQL.Client.Http.GraphQLHttpRequest of GraphQL.Client: a GraphQL request as an
// HTTP POST of its JSON.
using System.Net.Http;
using System.Text;
using GraphQL.Client.Serializer.Newtonsoft;

namespace GraphQL.Client.Http
{
	public class GraphQLHttpRequest : GraphQLRequest
	{
		public GraphQLHttpRequest(GraphQLRequest other) : base(other.Query, other.Variables, other.OperationName)
		{
		}

		public HttpRequestMessage ToHttpRequestMessage(GraphQLHttpClientOptions options, NewtonsoftJsonSerializer serializer)
		{
			return new HttpRequestMessage(HttpMethod.Post, options.EndPoint)
			{
				Content = new StringContent(serializer.SerializeToString(this), Encoding.UTF8, options.MediaType)
			};
		}
	}
}
