/*
 * Android implementation of the shared additional-authentication logic. It reports whether
 * weak-class biometrics can authenticate on this device, and it sends the base class's typed get
 * and set calls to one BaseSettings instance. Missing values default to false, 0 and null.
 * Instance lazily creates one shared object, but the public constructor still allows other
 * objects, each with its own BaseSettings.
 */
using AndroidX.Biometric;

using PhoneBook.Core;

namespace PhoneBook.Droid
{
	/// <inheritdoc />
	public class AdditionalAuthentication : BaseAdditionalAuthentication
	{
		#region Static fields

		private static AdditionalAuthentication instance;

		#endregion

		#region Static properties

		/// <summary>Статический экземпляр</summary>
		public static AdditionalAuthentication Instance => instance ??= new AdditionalAuthentication();

		#endregion

		#region Fields

		private readonly BaseSettings settings = new BaseSettings();

		#endregion

		#region Properties

		/// <summary>
		/// True only when BiometricManager returns BiometricSuccess for BiometricWeak; any other
		/// status gives false. It is re-evaluated on every read.
		/// </summary>
		public override bool IsBiometricsAvailable => BiometricManager.From(Android.App.Application.Context).CanAuthenticate(BiometricManager.Authenticators.BiometricWeak) == BiometricManager.BiometricSuccess;

		#endregion

		#region Constructors

		/// <inheritdoc />
		public AdditionalAuthentication() { }

		#endregion

		#region Methods

		/// <inheritdoc/>
		protected override bool GetBool(string key) => settings.GetBool(key, false);

		/// <inheritdoc/>
		protected override int GetInt(string key) => settings.GetInt(key, 0);

		/// <inheritdoc/>
		protected override string GetString(string key) => settings.GetString(key, null);

		/// <inheritdoc/>
		protected override void SetBool(string key, bool value) => settings.SetBool(key, value);

		/// <inheritdoc/>
		protected override void SetInt(string key, int value) => settings.SetInt(key, value);

		/// <inheritdoc/>
		protected override void SetString(string key, string value) => settings.SetString(key, value);

		#endregion
	}
}
