using System.Linq;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// Which date an action asks for: the server's action list says it per action type. A type the
/// list does not know asks for none.
/// </summary>
public static class ResolutionActionHelper
{
    public static bool HasStopDate(ResolutionActionReference action) => action?.HasStopDate ?? false;

    public static bool HasReportDate(ResolutionActionReference action) => action?.HasReportDate ?? false;

    public static bool HasStopDate(ResolutionAction action) => HasStopDate(GetReference(action));

    public static bool HasReportDate(ResolutionAction action) => HasReportDate(GetReference(action));

    /// <summary>
    /// An action that stops execution on its date leaves no execution deadline to ask for.
    /// </summary>
    public static bool HideExecDate(ResolutionActionReference action) => HasStopDate(action);

    private static ResolutionActionReference GetReference(ResolutionAction action)
    {
        return action == null ? null : FeaturesList.Features.ResolutionActions?.FirstOrDefault(x => x.Type == action.Type);
    }
}
