/*
 * Mutable state shared by the import screens: current wizard step and generated code.
 */
namespace PhoneBook.Droid.Modules.CSPImportOTA.Fragments;
public class ImportOTACryptoPageParameters
{
    public int CurrentStep { get; set; }
    public string Code { get; set; }
}
