using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// The field permissions of a resolution as the server sends them (a list), read per field: a field
/// is enabled or editable when an entry for it with that permission has Value true.
/// </summary>
public class PermissionsWrapper : List<FieldPermission>
{
    public bool IsNumberFieldEnabled => Get(FieldPermission.NumberField, FieldPermissionEnum.Enable);
    public bool IsNumberFieldEditable => Get(FieldPermission.NumberField, FieldPermissionEnum.Edit);
    public bool IsAuthorFieldEditable => Get(FieldPermission.AuthorField, FieldPermissionEnum.Edit);
    public bool IsBehalfFieldEnabled => Get(FieldPermission.BehalfIdField, FieldPermissionEnum.Enable);
    public bool IsBehalfFieldEditable => Get(FieldPermission.BehalfIdField, FieldPermissionEnum.Edit);
    public bool HasOrderNumberField => Get(FieldPermission.OrderNumberField, FieldPermissionEnum.Enable);
    public bool HasResponsbileField => Get(FieldPermission.ResponsibleField, FieldPermissionEnum.Enable);
    public bool HasInPlusField => Get(FieldPermission.PlusField, FieldPermissionEnum.Enable);
    public bool HasCentralizedControlField => Get(FieldPermission.CentralizedControlField, FieldPermissionEnum.Enable);
    public bool HasOrderCuratorField => Get(FieldPermission.OrderCuratorField, FieldPermissionEnum.Enable);
    public bool HasOrderReferenceField => Get(FieldPermission.OrderReferenceField, FieldPermissionEnum.Enable);
    public bool HasOrderAdditionSwitch => Get(FieldPermission.OrderAdditionalSwitch, FieldPermissionEnum.Enable);

    private bool Get(string fieldName, FieldPermissionEnum permission)
    {
        return this.Any(x => x.FieldName == fieldName && x.Permission == permission && x.Value);
    }
}
