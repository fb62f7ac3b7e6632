using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// Reads a field's permissions from the list the server sends with a document.
/// </summary>
public static class FieldPermissionsHelper
{
    /// <summary>
    /// Whether the field may be edited and whether it is shown; a field the list does not name is
    /// neither.
    /// </summary>
    public static void GetPermissionValues(IEnumerable<FieldPermission> permissions, string fieldName, out bool editable, out bool enabled)
    {
        editable = Get(permissions, fieldName, FieldPermissionEnum.Edit);
        enabled = Get(permissions, fieldName, FieldPermissionEnum.Enable);
    }

    private static bool Get(IEnumerable<FieldPermission> permissions, string fieldName, FieldPermissionEnum permission)
    {
        return permissions?.Any(x => x.FieldName == fieldName && x.Permission == permission && x.Value) == true;
    }
}
