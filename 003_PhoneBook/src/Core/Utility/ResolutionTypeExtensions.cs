using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Core.Utility
{
    public static class ResolutionTypeExtensions
    {
        /// <summary>
        /// True for a project made under an approval list (CSDR).
        /// </summary>
        public static bool IsCsdrSubtype(this ResolutionType type)
        {
            return type == ResolutionType.CSDR_PROJECT;
        }
    }
}
