// Namespaces that files of the app import while no type of them is used: declared here so that
// those imports resolve.
namespace PhoneBook.Core.BusinessLayer.Extensions { }
namespace PhoneBook.Core.BusinessLayer.Model.Documents.MemberFeatures { }
namespace PhoneBook.Core.ErrorsHandling { }
namespace PhoneBook.Droid.Core.BusinessLayer.Model.Users { }
namespace PhoneBook.Droid.Core.BusinessLayer.Model.User.SearchUsers { }
namespace PhoneBook.Core.API { }
namespace PhoneBook.Core.Private.ApiResponse { }
// The 001 binding's namespace (its Resource.Designer is not in the build yet).
namespace Library_NortaVio { }
namespace PhoneBook.Core.Messages { }
namespace PhoneBook.Core.DataMapping { }
