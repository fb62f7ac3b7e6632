/*
 * Enumerates alert dialog variants, from a plain message to radio-button choices.
 */
namespace Utility.DialogFragments
{
    public enum AlertDialogType
    {
        SimpleMessage,
        YesNo,
        MultiplyItems,
        MultiplyItemsCancel,
        RadioButtons
    }
}
