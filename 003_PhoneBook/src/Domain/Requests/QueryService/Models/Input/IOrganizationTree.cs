namespace PhoneBook.Domain.Requests.QueryService.Models.Input
{
    /// <summary>
    /// The organization tree input of the query service. TextTemplate imports its members
    /// (using static); none of them is read yet.
    /// </summary>
    public interface IOrganizationTree
    {
    }
}
