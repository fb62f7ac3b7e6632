using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility;
using Utility.Logger;

namespace PhoneBook.Core
{
	/// <summary>
	/// What the server supports and allows, as its featuresList answers. Features is the list last
	/// saved (read back from storage on first use); before any is saved every feature is off.
	/// </summary>
	public class FeaturesList
	{
		public static readonly string Fragment = @"
fragment FeaturesListFragment on FeaturesList {
    supportsLinkedOrders
    privateComment
    recurrentControl
    onlyCsdrDeadlineDays
    checkRespExecutor
    checkExecutorMismatch
    allAndNewDocumentsEnabled
    forwardRestrictedEnabled
    documentSearchSupported
    documentSearchTip
    consideredFolderFilteringSupported
    userWhiteListEnabled
    execDateBlockEnabled
    pushSettings
    supportMailAddress
    foreignCertificateAuthentication
    canUseForeignCertificateAuthentication
    defaultResolutionAction
    resolutionActions {
        type
        name
        hasStopDate
        hasReportDate
    }
    security {
        codeCanBeDisabled
        codeLengths
    }
    auth {
        tokenAvailable
    }
}";

		private static FeaturesList features;

		public static FeaturesList Features
		{
			get
			{
				if (features == null)
					features = Load() ?? new FeaturesList();
				return features;
			}
		}

		[JsonProperty("supportsLinkedOrders")]
		public bool SupportsLinkedOrders { get; set; }

		[JsonProperty("privateComment")]
		public bool PrivateComment { get; set; }

		[JsonProperty("recurrentControl")]
		public bool RecurrentControl { get; set; }

		[JsonProperty("onlyCsdrDeadlineDays")]
		public bool OnlyCsdrDeadlineDays { get; set; }

		[JsonProperty("checkRespExecutor")]
		public bool CheckRespExecutor { get; set; }

		[JsonProperty("checkExecutorMismatch")]
		public bool CheckExecutorMismatch { get; set; }

		[JsonProperty("allAndNewDocumentsEnabled")]
		public bool AllAndNewDocumentsEnabled { get; set; }

		[JsonProperty("forwardRestrictedEnabled")]
		public bool ForwardRestrictedEnabled { get; set; }

		[JsonProperty("documentSearchSupported")]
		public bool DocumentSearchSupported { get; set; }

		[JsonProperty("documentSearchTip")]
		public string DocumentSearchTip { get; set; }

		[JsonProperty("consideredFolderFilteringSupported")]
		public bool ConsideredFolderFilteringSupported { get; set; }

		[JsonProperty("userWhiteListEnabled")]
		public bool UserWhiteListEnabled { get; set; }

		[JsonProperty("execDateBlockEnabled")]
		public bool ExecDateBlockEnabled { get; set; }

		[JsonProperty("pushSettings")]
		public bool PushSettings { get; set; }

		[JsonProperty("supportMailAddress")]
		public string SupportMailAddress { get; set; }

		[JsonProperty("foreignCertificateAuthentication")]
		public bool ForeignCertificateAuthentication { get; set; }

		[JsonProperty("canUseForeignCertificateAuthentication")]
		public bool CanUseForeignCertificateAuthentication { get; set; }

		/// <summary>
		/// The server address to use once a foreign certificate is bound.
		/// </summary>
		[JsonProperty("foreignCertificateHost")]
		public string ForeignCertificateHost { get; set; }

		[JsonProperty("defaultResolutionAction")]
		public int? DefaultResolutionAction { get; set; }

		[JsonProperty("resolutionActions")]
		public List<ResolutionActionReference> ResolutionActions { get; set; } = new List<ResolutionActionReference>();

		[JsonProperty("security")]
		public Security Security { get; set; } = new Security();

		[JsonProperty("auth")]
		public AuthFeatures Auth { get; set; } = new AuthFeatures();

		private static string FilePath => Path.Combine(StorageHelper.GetPersonalPath(), "featuresList.json");

		/// <summary>
		/// Stores the list and makes it the current Features.
		/// </summary>
		public void Save()
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(this));
			features = this;
		}

		/// <summary>
		/// Erases the stored list; every feature is off again until a list is saved.
		/// </summary>
		public static bool Delete()
		{
			features = null;
			return StorageHelper.SafeEraseFile(FilePath);
		}

		/// <summary>
		/// Null when nothing was saved or the file can't be read; read errors are logged.
		/// </summary>
		private static FeaturesList Load()
		{
			try
			{
				if (File.Exists(FilePath))
					return JsonConvert.DeserializeObject<FeaturesList>(File.ReadAllText(FilePath));
			}
			catch (Exception e)
			{
				LogManager.LogError(nameof(FeaturesList), e.ToString());
			}
			return null;
		}
	}

	public class AuthFeatures
	{
		[JsonProperty("tokenAvailable")]
		public bool TokenAvailable { get; set; }
	}
}
