// Stand-in for GraphQL.Client.Http.GraphQLHttpClientOptions of GraphQL.Client: how a request goes
// over HTTP.
using System;
using System.Threading.Tasks;

namespace GraphQL.Client.Http
{
	public class GraphQLHttpClientOptions
	{
		public Uri EndPoint { get; set; }

		public string MediaType { get; set; } = "application/json";

		/// <summary>
		/// The HTTP request of a GraphQL request (its copy when it is not one yet). client is the
		/// client it will go through, or null when the caller posts it itself.
		/// </summary>
		public Task<GraphQLHttpRequest> PreprocessRequest(GraphQLRequest request, object client)
		{
			return Task.FromResult(request as GraphQLHttpRequest ?? new GraphQLHttpRequest(request));
		}
	}
}
