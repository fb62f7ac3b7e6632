// Stand-in for GraphQL.GraphQLRequest of GraphQL.Primitives: a GraphQL operation with its variables.
using Newtonsoft.Json;

namespace GraphQL
{
	public class GraphQLRequest
	{
		[JsonProperty("query")]
		public string Query { get; set; }

		[JsonProperty("variables")]
		public object Variables { get; set; }

		[JsonProperty("operationName")]
		public string OperationName { get; set; }

		public GraphQLRequest()
		{
		}

		public GraphQLRequest(string query, object variables = null, string operationName = null)
		{
			Query = query;
			Variables = variables;
			OperationName = operationName;
		}
	}
}
