// Stand-in for the Yandex metrics client: the app activates it with its key and reports events and
// a user profile; plain, nothing is recorded or sent.
namespace YandexMetricaPCL
{
	public interface IYandexMetrica
	{
		void ReportEvent(string message);
		void ReportEvent(string message, IDictionary<string, object> parameters);
		void ReportEvent(string message, params object[] keysAndValues);
		void SetUserProfileID(string userProfileID);
		void ReportUserProfile(YandexMetricaUserProfile profile);
	}

	public static class YandexMetrica
	{
		/// <summary>
		/// In this stub the default implementation drops every event, profile ID and profile, and
		/// Activate does nothing, unlike Yandex AppMetrica, whose activated client records them and
		/// sends them to its service.
		/// </summary>
		public static IYandexMetrica Implementation { get; internal set; } = new Plain();

		sealed class Plain : IYandexMetrica
		{
			public void ReportEvent(string message) { }
			public void ReportEvent(string message, IDictionary<string, object> parameters) { }
			public void ReportEvent(string message, params object[] keysAndValues) { }
			public void SetUserProfileID(string userProfileID) { }
			public void ReportUserProfile(YandexMetricaUserProfile profile) { }
		}
	}

	public class YandexMetricaConfig
	{
		public YandexMetricaConfig(string apiKey)
		{
			ApiKey = apiKey;
		}

		public string ApiKey { get; }
	}

	public class YandexMetricaUserProfile
	{
		public List<UserProfileUpdate> Updates { get; } = new();

		public void Apply(UserProfileUpdate update) => Updates.Add(update);
	}

	public sealed class UserProfileUpdate
	{
		internal UserProfileUpdate(string key, object value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; }
		public object Value { get; }
	}

	public static class YandexMetricaAttribute
	{
		public static StringAttribute CustomString(string key) => new StringAttribute(key);
		public static BooleanAttribute CustomBoolean(string key) => new BooleanAttribute(key);

		public sealed class StringAttribute
		{
			readonly string key;
			internal StringAttribute(string key) { this.key = key; }
			public UserProfileUpdate WithValue(string value) => new UserProfileUpdate(key, value);
		}

		public sealed class BooleanAttribute
		{
			readonly string key;
			internal BooleanAttribute(string key) { this.key = key; }
			public UserProfileUpdate WithValue(bool value) => new UserProfileUpdate(key, value);
		}
	}
}

namespace YandexMetricaAndroid
{
	public static class YandexMetricaImplementation
	{
		/// <summary>Plain: the reporting stays a stand-in that sends nothing.</summary>
		public static void Activate(object context, YandexMetricaPCL.YandexMetricaConfig config, object application)
		{
		}
	}
}
