using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using AndroidX.Lifecycle;
using Newtonsoft.Json;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.BusinessLayer.Model.Documents.DocCreation;
using PhoneBook.Core.Private;
using PhoneBook.Core.Utility;
using PhoneBook.Droid.Modules.DocCreation.Content.Files;
using PhoneBook.Droid.Modules.DocCreation.Content.Pages;
using PhoneBook.Droid.Modules.DocCreation.Models;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using PhoneBook.Droid.Utility.Lifecycle;
using Utility;
using Utility.Logger;

namespace PhoneBook.Droid.Modules.DocCreation
{
	/// <summary>
	/// The document being made, shared by the steps of DocCreationFragment: its files (uploaded as
	/// they are added), the pages the server makes of them, its card (the category's fields, filled
	/// in by hand or from the files, checked here and by the server) and, once the document is
	/// saved, its approval list (route, stages, comment) until it is sent.
	/// </summary>
	public class ViewModel : AndroidViewModel, IFilesSource, IPagesSource
	{
		private const string LogTag = nameof(ViewModel);
		private const int PagesRequestLimit = 10;

		public enum PagesState
		{
			None,
			Loading,
			Loaded,
			Error
		}

		private readonly List<FileModel> files = new List<FileModel>();
		private readonly Dictionary<int, DocumentPage> pages = new Dictionary<int, DocumentPage>();
		private readonly Dictionary<int, DocumentPageLoadState> pageStates = new Dictionary<int, DocumentPageLoadState>();
		private readonly Dictionary<int, Bitmap> pageImages = new Dictionary<int, Bitmap>();
		private readonly Dictionary<Field, string> fieldErrors = new Dictionary<Field, string>();
		private readonly Dictionary<Field, Dictionary<int, string>> fieldInnerErrors = new Dictionary<Field, Dictionary<int, string>>();
		private string csdrListEditSaved;

		public ViewModel(Application application) : base(application) { }

		private static DataManager DataManager => DataManager.Instance;

		private static DocumentsSynchronization Sync => DataManager.DocumentsSynchronization;

		public string DocumentId { get; set; }

		public string DocumentNumber { get; set; }

		public DocumentCategory? Category { get; set; }

		public string CategoryName { get; set; }

		public int PageCount { get; set; }

		/// <summary>
		/// Once the card is saved the document exists on the server: from then on its approval list
		/// is made.
		/// </summary>
		public bool DocCreated => !string.IsNullOrEmpty(DocumentId);

		#region Files

		public IReadOnlyList<FileModel> Files => files;

		/// <summary>
		/// Whether the card is filled in from the files, and from which.
		/// </summary>
		public RKDFilesData RkdFilesData { get; } = new RKDFilesData();

		/// <summary>
		/// The file the card's values were last found in.
		/// </summary>
		public string AutoMlMainFileServerPath { get; private set; }

		public MutableLiveData<bool> AutocompleteLD { get; } = new MutableLiveData<bool>(DataManager.CreateDocumentParams?.AutoFiller ?? false);

		bool IFilesSource.ShowHeaders => files.Any();

		int IFilesSource.NumberOfFiles => files.Count;

		FileModel IFilesSource.GetFile(int index) => files[index];

		bool IFilesSource.RemoveFile(int index)
		{
			files[index].EraseLocalData();
			files.RemoveAt(index);
			return true;
		}

		bool IFilesSource.MoveFile(int from, int to)
		{
			var file = files[from];
			files.RemoveAt(from);
			files.Insert(to, file);
			return true;
		}

		void IFilesSource.MakeFirstFileSelected()
		{
			if (files.Any() && !files.Any(f => f.Selected))
				files[0].Selected = true;
		}

		/// <summary>
		/// A file the user picked: it is copied into the app's folder and uploaded from there.
		/// </summary>
		public void AddFileFromUri(Context context, Android.Net.Uri uri)
		{
			var (localPath, name) = PhoneBook.Droid.Utility.FileHelper.CopyPickedFile(context, uri);
			AddFile(localPath, name);
		}

		/// <summary>
		/// A file the app made itself (the scanned pages), uploaded under the given name.
		/// </summary>
		public void AddFileFromInternalStorage(string filePath, string name)
		{
			AddFile(filePath, name + System.IO.Path.GetExtension(filePath));
		}

		/// <summary>
		/// Files of the kinds pages can be made of (documents, tables, slides, pictures) are marked
		/// for it; the upload runs in the background and fills in the server path.
		/// </summary>
		private void AddFile(string localPath, string name)
		{
			var allowed = FileTypeUtils.GetFileType(name) is not (FileType.Other or FileType.Audio or FileType.Archive);
			var file = new FileModel
			{
				Name = name,
				LocalPath = localPath,
				LocalPathOriginal = localPath,
				Size = new FileInfo(localPath).Length,
				Allowed = allowed,
				Selected = allowed
			};
			files.Add(file);
			Upload(file).DoNotAwait();
		}

		private async Task Upload(FileModel file)
		{
			file.ServerPath = await Sync.UploadFile(file.LocalPath, file.Name);
		}

		#endregion

		#region Pages

		public MutableLiveData<PagesState> PagesStateLD { get; } = new MutableLiveData<PagesState>(PagesState.None);

		public bool PagesLoaded => PagesStateLD.Value == PagesState.Loaded;

		public LiveEvent LoadingPagesErrorLE { get; } = new LiveEvent();

		public LiveEvent<int> PageUpdatedLE { get; } = new LiveEvent<int>();

		public LiveEvent<(int, int)> PageRangeUpdatedLE { get; } = new LiveEvent<(int, int)>();

		/// <summary>
		/// Makes the pages of the chosen files on the server (an existing document has its pages
		/// already) and starts loading the first of them.
		/// </summary>
		public async void GetPages()
		{
			if (PagesStateLD.Value == PagesState.Loading)
				return;
			ClearPages();
			PagesStateLD.SetValue(PagesState.Loading);
			try
			{
				if (!DocCreated)
				{
					// Files still being uploaded are waited for: the server takes them by their path.
					while (files.Any(f => f.ServerPath == null))
						await Task.Delay(200);
					var info = await Sync.StoreFiles(AutocompleteLD.Value, files.Select(f => f.ToInput()).ToList());
					while (!info.Processed && string.IsNullOrEmpty(info.Error))
					{
						await Task.Delay(1000);
						info = await Sync.GetFilesInfo();
					}
					if (!string.IsNullOrEmpty(info.Error))
						throw new InvalidOperationException(info.Error);
					PageCount = info.PagesCount;
				}
				PagesStateLD.SetValue(PagesState.Loaded);
				if (PageCount > 0)
					LoadNextPages(0);
			}
			catch (Exception ex)
			{
				LogManager.LogError(LogTag, ex.ToString());
				PagesStateLD.SetValue(PagesState.Error);
				LoadingPagesErrorLE.Invoke();
			}
		}

		/// <summary>
		/// The pages made from the files, or a saved document's own (it has them already).
		/// </summary>
		public int GetPagesCount() => PagesLoaded || DocCreated ? PageCount : 0;

		public DocumentPage GetPage(int index) => pages.TryGetValue(index, out var page) ? page : null;

		public DocumentPageLoadState GetPageLoadState(int index) => pageStates.TryGetValue(index, out var state) ? state : DocumentPageLoadState.NotLoaded;

		public Bitmap GetPageImage(int index) => pageImages.TryGetValue(index, out var image) ? image : null;

		/// <summary>
		/// Loads a batch of pages from startIndex and then their images, one by one.
		/// </summary>
		public async void LoadNextPages(int startIndex)
		{
			int count = Math.Min(PagesRequestLimit, PageCount - startIndex);
			if (count <= 0)
				return;
			for (int i = startIndex; i < startIndex + count; i++)
				pageStates[i] = DocumentPageLoadState.Loading;
			try
			{
				var loaded = DocCreated
					? await Sync.GetDocumentPages(DocumentId, PagesRequestLimit, startIndex, null)
					: await Sync.GetFilesPages(PagesRequestLimit, startIndex);
				for (int i = 0; i < count; i++)
				{
					pageStates[startIndex + i] = i < loaded.Count ? DocumentPageLoadState.Loaded : DocumentPageLoadState.Failed;
					if (i < loaded.Count)
						pages[startIndex + i] = loaded[i];
				}
				PageRangeUpdatedLE.SetValue((startIndex, startIndex + count - 1));
				for (int i = 0; i < loaded.Count; i++)
					await LoadPageImage(startIndex + i);
			}
			catch (Exception ex)
			{
				LogManager.LogError(LogTag, ex.ToString());
				for (int i = startIndex; i < startIndex + count; i++)
					pageStates[i] = DocumentPageLoadState.Failed;
				PageRangeUpdatedLE.SetValue((startIndex, startIndex + count - 1));
			}
		}

		private async Task LoadPageImage(int index)
		{
			var page = pages[index];
			if (page.IsFailed || string.IsNullOrEmpty(page.Url))
				return;
			pageImages[index] = await DocumentPageImages.Download(page);
			PageUpdatedLE.SetValue(index);
		}

		/// <summary>
		/// Drops the page images kept in memory; they load again when shown.
		/// </summary>
		public void ClearCache()
		{
			pageImages.Clear();
			foreach (var index in pageStates.Keys.ToList())
				pageStates[index] = DocumentPageLoadState.NotLoaded;
			pages.Clear();
		}

		private void ClearPages()
		{
			ClearCache();
			pageStates.Clear();
		}

		#endregion

		#region Card

		public List<CardSection> Sections { get; } = new List<CardSection>();

		public MutableLiveData<bool> ShowRKDLoaderLD { get; } = new MutableLiveData<bool>(false);

		public LiveEvent<DocumentCategory> CardUpdatedLE { get; } = new LiveEvent<DocumentCategory>();

		/// <summary>
		/// Once the card has been sent, a required field left empty shows its error.
		/// </summary>
		public bool RkdValidationEnabled { get; set; }

		/// <summary>
		/// The card of the category: its fields as the server gives them (a saved document's with
		/// its values), filled in from the files when that is asked for.
		/// </summary>
		public async void ReloadCard(DocumentCategory category)
		{
			Category = category;
			CategoryName = null;
			ShowRKDLoaderLD.SetValue(true);
			try
			{
				var card = await Sync.Card(DocumentId, category);
				Sections.Clear();
				Sections.AddRange(card?.Sections ?? new List<CardSection>());
				if (!DocCreated && RkdFilesData.Auto)
				{
					var result = await Sync.GetAutoFillerResult(category);
					if (result.Processed && result.Result != null)
						ApplyAutoFiller(result.Result);
					AutoMlMainFileServerPath = RkdFilesData.FileServerPaths.FirstOrDefault();
				}
				CardUpdatedLE.SetValue(category);
			}
			catch (Exception ex)
			{
				LogManager.LogError(LogTag, ex.ToString());
			}
			finally
			{
				ShowRKDLoaderLD.SetValue(false);
			}
		}

		/// <summary>
		/// The values found in the files go to the card's fields of the same kind: the annotation to
		/// the short content, the people to the author, recipient and executor fields.
		/// </summary>
		private void ApplyAutoFiller(AutoFillerData data)
		{
			var fields = Sections.SelectMany(s => s.Fields).ToList();
			if (data.Annotation != null && fields.OfType<TextField>().FirstOrDefault(f => f.Name == "shortContent") is TextField annotation)
			{
				annotation.Value = data.Annotation.Text;
				annotation.IsAuto = true;
				annotation.Highlights = data.Annotation.Highlights;
			}
			ApplyAutoFillerPeople(fields, "author", data.Authors);
			ApplyAutoFillerPeople(fields, "recipient", data.Recipients);
			ApplyAutoFillerPeople(fields, "executor", data.Executors);
		}

		private static void ApplyAutoFillerPeople(List<Field> fields, string namePrefix, List<AutoFillerPerson> people)
		{
			if (people == null || people.Count == 0)
				return;
			var values = people.Select(p => new PersonValue
			{
				User = p.Value?.User,
				SuggestedName = p.SuggestedName,
				IsAuto = true,
				AutoUsers = p.Results?.Select(r => r.User).Where(u => u != null).ToList() ?? new List<DocumentUser>(),
				Highlights = p.Highlights
			}).ToList();
			foreach (var field in fields.Where(f => f.Name != null && f.Name.StartsWith(namePrefix, StringComparison.Ordinal)))
			{
				if (field is PersonField personField)
					personField.Value = values[0];
				else if (field is ListOfPersonField listField)
					listField.Value = values;
			}
		}

		public bool TryGetCategoryError(out string errorText)
		{
			errorText = RkdValidationEnabled && Category == null ? UITexts.ErrorFieldNotFilled : null;
			return errorText != null;
		}

		public bool TryGetFieldError(Field field, out string errorText) => TryGetFieldError(field, out errorText, out _);

		/// <summary>
		/// The field's error, and the errors of its list's entries by their index.
		/// </summary>
		public bool TryGetFieldError(Field field, out string errorText, out Dictionary<int, string> innerIndexValues)
		{
			fieldErrors.TryGetValue(field, out errorText);
			if (!fieldInnerErrors.TryGetValue(field, out innerIndexValues))
				innerIndexValues = new Dictionary<int, string>();
			return errorText != null || innerIndexValues.Count > 0;
		}

		public void ClearRkdErrors()
		{
			fieldErrors.Clear();
			fieldInnerErrors.Clear();
		}

		/// <summary>
		/// The category must be chosen and every required field filled in; the errors found show
		/// on the fields.
		/// </summary>
		public bool ValidateRkdLocally()
		{
			if (Category == null)
				return false;
			foreach (var field in Sections.SelectMany(s => s.Fields).Where(f => f.IsRequired && !HasValue(f)))
				fieldErrors[field] = UITexts.ErrorFieldNotFilled;
			return fieldErrors.Count == 0;
		}

		private static bool HasValue(Field field) => field switch
		{
			TextField f => !string.IsNullOrWhiteSpace(f.Value),
			PersonField f => f.Value?.User != null,
			ListOfPersonField f => f.HasValue && f.Value.All(v => v.User != null),
			DateField f => f.Value != null,
			SelectField f => f.HasValue,
			CheckBoxField f => f.Value != null,
			ListOfDocumentField f => f.Value?.Any() == true,
			ListOfDocumentTagField f => f.Value?.Any() == true,
			_ => true
		};

		/// <summary>
		/// Saves the card: the document is made (or changed) on the server. The server's errors show
		/// on the fields they name.
		/// </summary>
		public async Task<bool> SendCard()
		{
			ShowRKDLoaderLD.SetValue(true);
			try
			{
				var response = await Sync.SaveDocument(GetCardInput(), null);
				if (response.Status)
				{
					DocumentId = response.Id;
					DocumentNumber = response.Number;
					return true;
				}
				SetServerErrors(response.ValidationErrors);
				LogManager.LogError(LogTag, response.Error);
				return false;
			}
			catch (Exception ex)
			{
				LogManager.LogError(LogTag, ex.ToString());
				return false;
			}
			finally
			{
				ShowRKDLoaderLD.SetValue(false);
			}
		}

		/// <summary>
		/// An error names its field ("name") or an entry of a list field ("name.2").
		/// </summary>
		private void SetServerErrors(List<ValidationError> errors)
		{
			foreach (var error in errors ?? new List<ValidationError>())
			{
				foreach (var field in Sections.SelectMany(s => s.Fields).Where(f => error.Name == f.Name || error.Name?.StartsWith(f.Name + ".") == true))
				{
					if (error.GetKeyValue(field.Name) is int index)
					{
						if (!fieldInnerErrors.TryGetValue(field, out var inner))
							fieldInnerErrors[field] = inner = new Dictionary<int, string>();
						inner[index] = error.Error;
					}
					else
						fieldErrors[field] = error.Error;
				}
			}
		}

		private CardInput GetCardInput()
		{
			var fields = Sections.SelectMany(s => s.Fields).ToList();
			return new CardInput
			{
				DocumentId = DocumentId,
				Category = Category.Value,
				StringFields = fields.OfType<TextField>().Select(f => Input(f, f.Value))
					.Concat(fields.OfType<DateField>().Select(f => Input(f, f.Value?.ToString("yyyy-MM-dd")))).ToList(),
				BooleanFields = fields.OfType<CheckBoxField>().Select(f => Input(f, f.Value)).ToList(),
				IdFields = fields.OfType<SelectField>().Select(f => Input(f, f.Value)).ToList(),
				PersonFields = fields.OfType<PersonField>().Select(f => Input(f, PersonInput(f.Value))).ToList(),
				ListOfPersonFields = fields.OfType<ListOfPersonField>().Select(f => Input(f, (f.Value ?? new List<PersonValue>()).Select(PersonInput).ToList())).ToList(),
				ListOfIdFields = fields.OfType<ListOfDocumentTagField>().Select(f => Input(f, (f.Value ?? new List<DocumentTag>()).Select(t => t.ServerId).ToList())).ToList(),
				ListOfDocumentFields = fields.OfType<ListOfDocumentField>().Select(f => Input(f, (f.Value ?? new List<LinkedDocument>())
					.Select(d => new DocumentLinkInput { Id = d.ServerId, Number = d.Number, Year = d.RegDate?.Year ?? 0 }).ToList())).ToList()
			};
		}

		private static TypeInput<T> Input<T>(Field field, T value) => new TypeInput<T> { Name = field.Name, Value = value };

		private static PersonValueInput PersonInput(PersonValue value) => new PersonValueInput { User = value?.User?.ServerId };

		#endregion

		#region Approval list

		public CsdrListEdit CsdrListEdit { get; private set; }

		public List<Reference> RouteList { get; private set; } = new List<Reference>();

		/// <summary>
		/// The user's organization: its members may be kept from forwarding the document further.
		/// </summary>
		public string CurrentUserGroupId => DataManager.GetUserData()?.GroupId;

		public MutableLiveData<bool> ShowCsdrLoaderLD { get; } = new MutableLiveData<bool>(false);

		public LiveEvent CsdrListEditUpdatedLE { get; } = new LiveEvent();

		public LiveEvent<Exception> CsdrListEditErrorLE { get; } = new LiveEvent<Exception>();

		public LiveEvent<Exception> CsdrRouteListErrorLE { get; } = new LiveEvent<Exception>();

		public LiveEvent<List<ValidationError>> CsdrSaveListErrorLE { get; } = new LiveEvent<List<ValidationError>>();

		public LiveEvent CsdrSaveListWithoutErrorsLE { get; } = new LiveEvent();

		/// <summary>
		/// The saved document's approval list with its current route, and the routes to choose from.
		/// </summary>
		public async Task LoadCsdrData()
		{
			ShowCsdrLoaderLD.SetValue(true);
			try
			{
				try
				{
					RouteList = await Sync.CsdrRouteList(DocumentId) ?? new List<Reference>();
				}
				catch (Exception ex)
				{
					LogManager.LogError(LogTag, ex.ToString());
					CsdrRouteListErrorLE.SetValue(ex);
				}
				await LoadCsdrListEdit(null, null, null);
			}
			finally
			{
				ShowCsdrLoaderLD.SetValue(false);
			}
		}

		public void SetRoute(Reference route)
		{
			CsdrListEdit.RouteId = route.ServerId;
			CsdrListEdit.RouteName = route.Name;
		}

		/// <summary>
		/// The list of the newly chosen route, keeping the comment and urgency given so far.
		/// </summary>
		public async void ReloadCsdrListEdit(string comment, CsdrListUrgencyEnum urgency)
		{
			ShowCsdrLoaderLD.SetValue(true);
			try
			{
				await LoadCsdrListEdit(CsdrListEdit?.RouteId, comment, urgency);
			}
			finally
			{
				ShowCsdrLoaderLD.SetValue(false);
			}
		}

		private async Task LoadCsdrListEdit(string routeId, string comment, CsdrListUrgencyEnum? urgency)
		{
			try
			{
				var listEdit = await Sync.CsdrListEdit(DocumentId, routeId, null);
				if (comment != null)
					listEdit.Comments = comment;
				if (urgency != null)
					listEdit.Urgency = urgency.Value;
				CsdrListEdit = listEdit;
				csdrListEditSaved = JsonConvert.SerializeObject(listEdit);
				CsdrListEditUpdatedLE.Invoke();
			}
			catch (Exception ex)
			{
				LogManager.LogError(LogTag, ex.ToString());
				CsdrListEditErrorLE.SetValue(ex);
			}
		}

		public void ClearCsdrListEdit()
		{
			CsdrListEdit = null;
			csdrListEditSaved = null;
		}

		public bool IsCsdrListEditChanged() => CsdrListEdit != null && JsonConvert.SerializeObject(CsdrListEdit) != csdrListEditSaved;

		/// <summary>
		/// Saves the approval list as it is now; the server's check errors go to the list's view.
		/// </summary>
		public async Task<SimpleWithValidation> CsdrListSave()
		{
			var input = new CsdrListInput
			{
				DocumentId = DocumentId,
				RouteId = CsdrListEdit.RouteId,
				Comments = CsdrListEdit.Comments,
				Urgency = CsdrListEdit.Urgency,
				ForwardRestricted = CsdrListEdit.ForwardRestricted,
				Blocks = CsdrListEdit.Blocks.Select(b => new CsdrListBlockInput
				{
					Name = b.Name,
					Type = b.Type,
					Users = b.Users.Select(u => u.ToCsdrListMemberInput()).ToList()
				}).ToList()
			};
			var response = await Sync.CsdrListSave(input, null);
			if (response.Status)
			{
				csdrListEditSaved = JsonConvert.SerializeObject(CsdrListEdit);
				CsdrSaveListWithoutErrorsLE.Invoke();
			}
			else if (response.ValidationErrors?.Any() == true)
			{
				CsdrSaveListErrorLE.SetValue(response.ValidationErrors);
			}
			return response;
		}

		public Task<Simple> CsdrListSend() => Sync.CsdrListSend(DocumentId);

		#endregion

		/// <summary>
		/// Removes the copies of the files made on the device.
		/// </summary>
		public void EraseLocalData()
		{
			foreach (var file in files)
				file.EraseLocalData();
			files.Clear();
			ClearPages();
		}
	}
}
