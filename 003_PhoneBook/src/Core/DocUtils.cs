/*
 * Filters and links Resolution lists to find the current user's CSDR resolution, the CSDR projects
 * under a server id, and the current user's OgQuestions. The user identity comes from DataManager,
 * with QrAuthReply as a fallback. BuildResolutionTree fills in the Parent and Childs links between
 * resolutions in a flat list.
 */
using System.Collections.Generic;
using System.Linq;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core;
using PhoneBook.Core.Utility;
using PhoneBook.Core.DataMapping;
using Newtonsoft.Json;

namespace PhoneBook.Core
{
    public static class DocUtils
    {
        public static bool IsMyCsdr(this Resolution resolution)
        {
            return resolution.Type == ResolutionType.CSDR && resolution.IsForMyConsideration;
        }

        /// <summary>
        /// A null list gives null rather than an exception; otherwise the first match in list order
        /// is returned.
        /// </summary>
        public static Resolution GetMyCsdr(List<Resolution> resolutions)
        {
            if (resolutions == null) return null;
            return resolutions.FirstOrDefault(x => x.IsMyCsdr());
        }

        /// <summary>
        /// The filter is deferred, so it runs each time the result is enumerated.
        /// </summary>
        public static IEnumerable<Resolution> GetCsdrProjects(List<Resolution> resolutions, string csdrServerId)
        {
            return resolutions.Where(x => x.Type.IsCsdrSubtype() && x.ParentId == csdrServerId);
        }

        public static IEnumerable<Resolution> GetCsdrProjectsForMyConsideration(List<Resolution> resolutions, string csdrServerId)
        {
            var projects = GetCsdrProjects(resolutions, csdrServerId).Where(x => x.IsForMyConsideration);

            // If no project awaits the user's consideration, falls back to projects the user
            // authored.
            if (!projects.Any())
                projects = GetCsdrProjectsUnderMyAuthorship(resolutions, csdrServerId);

            return projects;
        }


        public static IEnumerable<Resolution> GetCsdrProjectsUnderMyAuthorship(List<Resolution> resolutions, string csdrServerId)
        {
            // The user id is read once per call, not inside the filter.
            var userServerId = DataManager.Instance.GetUserData()?.ServerId ?? QrAuthReply.Load()?.UserId?.ToString();

            return GetCsdrProjects(resolutions, csdrServerId).Where(x => x.Author.ServerId == userServerId);
        }

        /// <summary>
        /// The returned list holds every input item in the same order. Links are set on the input
        /// objects themselves. If an item comes before its parent, its Parent stays null and it is
        /// not added to any Childs.
        /// </summary>
        public static List<Resolution> BuildResolutionTree(List<Resolution> linearResolutions)
        {
            var treeResolutions = new List<Resolution>();

            foreach (var resolution in linearResolutions)
            {
                treeResolutions.Add(resolution);

                if (resolution.ParentId != null)
                {
                    // Parent (резолюция) всегда находится выший по иерархии поэтому его получится найти в уже готовом спиcке treeResolutions
                    resolution.Parent = treeResolutions.FirstOrDefault(x => x.ServerId == resolution.ParentId);

                    resolution.Parent?.Childs.Add(resolution);
                }
            }
            return treeResolutions;
        }

        public static List<OgQuestion> GetMyOgQuestions(Resolution resolution)
        {
            // A null resolution gives an empty list, so callers can enumerate the result without a
            // check.
            if (resolution == null)
                return new List<OgQuestion>();

            return resolution.Orders.Where(x => x.Executors.Any(a => a.User.ServerId == DataManager.Instance.MyUserId)).Select(x => x.OgQuestion).ToList();
        }


    }
}
