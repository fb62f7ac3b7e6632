// Stand-in for GraphQL.Client.Serializer.Newtonsoft.NewtonsoftJsonSerializer: the request as JSON
// {query, variables, operationName}; variables' members camel-cased and enums as CONSTANT_CASE
// strings, where their own attributes name them no other way.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace GraphQL.Client.Serializer.Newtonsoft
{
	public class NewtonsoftJsonSerializer
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new CamelCasePropertyNamesContractResolver(),
			Converters = { new StringEnumConverter(new ConstantCaseNamingStrategy()) }
		};

		public string SerializeToString(GraphQLRequest request)
		{
			return JsonConvert.SerializeObject(request, settings);
		}

		class ConstantCaseNamingStrategy : SnakeCaseNamingStrategy
		{
			protected override string ResolvePropertyName(string name)
			{
				return base.ResolvePropertyName(name).ToUpperInvariant();
			}
		}
	}
}
