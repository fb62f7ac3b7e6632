using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Core
{
    /// <summary>
    /// The paths of the routes that the QR sign-in reply names by key; null when the reply has no
    /// such route.
    /// </summary>
    public static class RouteExtensions
    {
        const string LogoutRouteKey = "logout";
        const string ClientMessageRouteKey = "client_message";

        public static string GetLogoutRoute(this List<Route> routes)
        {
            return GetRoute(routes, LogoutRouteKey);
        }

        public static string GetClientMessageRoute(this List<Route> routes)
        {
            return GetRoute(routes, ClientMessageRouteKey);
        }

        static string GetRoute(List<Route> routes, string key)
        {
            return routes?.FirstOrDefault(x => x.Key == key)?.Path;
        }
    }
}
