// Part of the stand-in for the organisation's server (see Program.cs): runs the GraphQL operations
// the app's DocumentsSynchronization sends.
using GraphQLParser;
using GraphQLParser.AST;
using Newtonsoft.Json.Linq;

namespace PhoneBook.Server;

/// <summary>
/// Parses an operation, resolves each root field through the resolver of that name and shapes
/// the result by the operation's selection sets, fragments and aliases included. A field the
/// stored object does not hold is left out of the answer. A string stored where the query asks
/// for an object is a person id, answered as that person.
/// </summary>
public class GraphQlExecutor
{
	readonly Dictionary<string, Func<JObject, JToken>> queries;
	readonly Dictionary<string, Func<JObject, JToken>> mutations;
	readonly Func<string, JObject> person;

	public GraphQlExecutor(Dictionary<string, Func<JObject, JToken>> queries, Dictionary<string, Func<JObject, JToken>> mutations, Func<string, JObject> person)
	{
		this.queries = queries;
		this.mutations = mutations;
		this.person = person;
	}

	public JObject Execute(string query, JObject variables)
	{
		variables = (JObject)CamelCase(variables ?? new JObject());
		var document = Parser.Parse(query);
		var fragments = document.Definitions.OfType<GraphQLFragmentDefinition>().ToDictionary(x => x.FragmentName.Name.StringValue);
		var operation = document.Definitions.OfType<GraphQLOperationDefinition>().Single();
		var resolvers = operation.Operation == OperationType.Mutation ? mutations : queries;
		var data = new JObject();
		var errors = new JArray();
		foreach (var field in Fields(operation.SelectionSet, null, fragments))
		{
			var name = field.Name.StringValue;
			if (!resolvers.TryGetValue(name, out var resolve))
			{
				errors.Add(new JObject { ["message"] = $"Cannot query field \"{name}\" on type \"{operation.Operation}\"." });
				continue;
			}
			var arguments = new JObject();
			foreach (var argument in field.Arguments?.Items ?? new List<GraphQLArgument>())
			{
				arguments[argument.Name.StringValue] = Value(argument.Value, variables);
			}
			data[field.Alias?.Name.StringValue ?? name] = Shape(resolve(arguments), field.SelectionSet, fragments);
		}
		var result = new JObject { ["data"] = data };
		if (errors.Count > 0)
		{
			result["errors"] = errors;
		}
		return result;
	}

	/// <summary>
	/// The fields of a selection set, with fragment spreads and inline fragments opened. A fragment
	/// applies unless the object names a different type in "__typename".
	/// </summary>
	static IEnumerable<GraphQLField> Fields(GraphQLSelectionSet selectionSet, JObject obj, Dictionary<string, GraphQLFragmentDefinition> fragments)
	{
		foreach (var selection in selectionSet.Selections)
		{
			var (typeCondition, nested) = selection switch
			{
				GraphQLFragmentSpread spread => (fragments[spread.FragmentName.Name.StringValue].TypeCondition, fragments[spread.FragmentName.Name.StringValue].SelectionSet),
				GraphQLInlineFragment inline => (inline.TypeCondition, inline.SelectionSet),
				_ => (null, null)
			};
			if (nested == null)
			{
				yield return (GraphQLField)selection;
			}
			else if (typeCondition == null || obj?["__typename"] == null || (string)obj["__typename"] == typeCondition.Type.Name.StringValue)
			{
				foreach (var field in Fields(nested, obj, fragments))
				{
					yield return field;
				}
			}
		}
	}

	JToken Shape(JToken value, GraphQLSelectionSet selectionSet, Dictionary<string, GraphQLFragmentDefinition> fragments)
	{
		if (value == null || value.Type == JTokenType.Null)
		{
			return JValue.CreateNull();
		}
		if (value is JArray array)
		{
			return new JArray(array.Select(x => Shape(x, selectionSet, fragments)));
		}
		if (selectionSet == null)
		{
			return value.DeepClone();
		}
		var obj = value.Type == JTokenType.String ? person((string)value) : (JObject)value;
		if (obj == null)
		{
			return JValue.CreateNull();
		}
		var shaped = new JObject();
		foreach (var field in Fields(selectionSet, obj, fragments))
		{
			var name = field.Name.StringValue;
			if (obj.TryGetValue(name, out var fieldValue))
			{
				shaped[field.Alias?.Name.StringValue ?? name] = Shape(fieldValue, field.SelectionSet, fragments);
			}
		}
		return shaped;
	}

	/// <summary>
	/// Variables with camel-case names, as the schema's inputs name their fields.
	/// </summary>
	static JToken CamelCase(JToken value) => value switch
	{
		JObject obj => new JObject(obj.Properties().Select(x => new JProperty(char.ToLowerInvariant(x.Name[0]) + x.Name[1..], CamelCase(x.Value)))),
		JArray array => new JArray(array.Select(CamelCase)),
		_ => value.DeepClone()
	};

	static JToken Value(GraphQLValue value, JObject variables) => value switch
	{
		GraphQLVariable variable => variables?[variable.Name.StringValue]?.DeepClone() ?? JValue.CreateNull(),
		GraphQLIntValue x => long.Parse(x.Value.Span),
		GraphQLFloatValue x => double.Parse(x.Value.Span, System.Globalization.CultureInfo.InvariantCulture),
		GraphQLStringValue x => new string(x.Value.Span),
		GraphQLBooleanValue x => x.BoolValue,
		GraphQLEnumValue x => x.Name.StringValue,
		GraphQLListValue x => new JArray((x.Values ?? new List<GraphQLValue>()).Select(v => Value(v, variables))),
		GraphQLObjectValue x => new JObject((x.Fields ?? new List<GraphQLObjectField>()).Select(f => new JProperty(f.Name.StringValue, Value(f.Value, variables)))),
		_ => JValue.CreateNull()
	};
}
