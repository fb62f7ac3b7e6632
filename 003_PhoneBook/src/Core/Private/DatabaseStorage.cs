/*
 * Keeps a phone directory in SQLite: subscribers with their phones, departments, organization
 * units, the user profile, a sync key and per-subscriber photo download states. Ordinary reads run
 * on readConnection under readLocker and writes on writeConnection under writeLocker. The nested
 * Indexator mirrors subscriber, department and organization unit changes into the "fts" table and
 * runs searches on a third connection guarded by its own lock. OpenDB must run before any query,
 * because it migrates the schema, registers SQL functions and creates the search connection and
 * history managers. A DeletePhoto SQL call raises a static event, and each instance forwards it as
 * NeedRemovePhoto.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using PhoneBook.Core.API;
using PhoneBook.Core.Private.ApiResponse;
using Library_NortaVio;
using SQLite;
using Utility;

namespace PhoneBook.Core.Private {
    internal class DatabaseStorage : DatabaseStorageBase {
        #region Static Stuff
        /// <summary>
        /// Holds the value returned by SetVariableNumberLimit(-1) during OpenDB. Every IN-list
        /// delete passes it to ProcessCollectionPartially, so it is only meaningful after OpenDB
        /// has run.
        /// </summary>
        public int VariableNumberLimit {
            get;
            private set;
        }

        /// <summary>
        /// Raised with this instance as sender whenever the DeletePhoto SQL function runs. The
        /// argument is the subscriber server id passed to that function.
        /// </summary>
        public event EventHandler<string> NeedRemovePhoto;
        /// <summary>
        /// The static counterpart is needed because DeletePhoto is a static SQL callback with no
        /// instance. Each constructed instance adds one handler to it, so a single SQL call reaches
        /// every live instance.
        /// </summary>
        private static event EventHandler<string> NeedRemovePhotoStaticEvent;
        #endregion

        #region Constructor
        //Constructor
        public DatabaseStorage (string pathToDatabase) : base(pathToDatabase) {
            // The lambda captures this, so each instance re-raises the event as its own
            // NeedRemovePhoto.
            NeedRemovePhotoStaticEvent += (sender, subscriberServerId) => {
                NeedRemovePhoto?.Invoke(this, subscriberServerId);
            };

            // Helpers are created here, but the Indexator's search connection exists only after
            // OpenDB. Searching before OpenDB therefore has no connection to use.
            indexator = new Indexator(this);

            photoStorage = new PhotoStorage(this);
            originalPhotoStorage = new OriginalPhotoStorage(this);
        }

        #endregion

        #region Opening database

        public override void OpenDB() {
            base.OpenDB();

            //Operations with new database
            lock(writeLocker) {
                // Migration runs first so that the schema exists before functions, history
                // managers and the photo-state resets touch it.
                DbMigrationManager.Migrate(writeConnection);

                VariableNumberLimit = writeConnection.SetVariableNumberLimit(-1);

                // tolower is registered on both connections because queries such as
                // SearchSubscriberByShortName call it on the read connection.
                writeConnection.CreateFunction("tolower", 1, SQLiteExtension.ToLower);
                // Registered only on the write connection, so only statements executed there can
                // call DeletePhoto and raise the removal event.
                writeConnection.CreateFunction("DeletePhoto", 1, DeletePhoto);
            }

            lock(readLocker) {
                readConnection.CreateFunction("tolower", 1, SQLiteExtension.ToLower);
            }

            // Opens the separate search connection after the base connections exist, since
            // Indexator.OpenDB calls CreateConnection on this storage.
            indexator.OpenDB();

            // Both managers share this storage's connections and locks. The string only separates
            // their histories.
            SubscriberSearchHistoryManager = new SearchHistoryManager("subscriber", readLocker, readConnection, writeLocker, writeConnection);
            OrderSearchHistoryManager = new SearchHistoryManager("order", readLocker, readConnection, writeLocker, writeConnection);

            // Any photo row still marked DownloadingNow, for example because a previous run ended
            // mid-download, goes back to NotLoaded so it can be fetched again.
            photoStorage.ResetPhotoDownloadState();
            originalPhotoStorage.ResetOriginalPhotoDownloadState();
        }

        public override void CloseDB() {
            // The base connections close first and the search connection after. Indexator.CloseDB
            // does nothing if the search connection was never opened.
            base.CloseDB();

            indexator.CloseDB();
        }
        #endregion

        /// <summary>
        /// Signature of a SQLite user function callback: argv holds the call arguments, and
        /// argument 0 is read as the subscriber server id. The sender is null because there is no
        /// instance here; the per-instance handlers supply one.
        /// </summary>
        private static void DeletePhoto(IntPtr context, int argc, IntPtr argv) {
            string subscriberServerId = argv.GetTextParameter(0);
            NeedRemovePhotoStaticEvent?.Invoke(null, subscriberServerId);
        }

        /// <summary>
        /// Shared SELECT that callers extend with a WHERE clause. All phones of a subscriber are
        /// folded into one "phones" column joined by "|||". The LEFT JOINs keep subscribers that
        /// lack a department or organization unit.
        /// </summary>
        private const string subscriberForSearchQuery =
            "SELECT s.id, s.server_id, s.fio, s.short_name, s.vip_type, s.email, s.post, ou.name AS org_unit_name, d.server_id AS department_server_id, d.name AS department " +
            ", (SELECT group_concat(phone, \"|||\") FROM subscriber_phone WHERE subscriber_server_id = s.server_id) AS phones FROM subscriber s " +
            "LEFT JOIN department d ON d.server_id = s.department_server_id " +
            "LEFT JOIN organization_unit ou ON ou.server_id = s.organization_server_id ";

        /// <summary>
        /// The INNER JOIN with subscriber_ud means a subscriber without a subscriber_ud row yields
        /// null. Both queries run under one hold of readLocker. The phone list is filled only when
        /// the subscriber was found.
        /// </summary>
        public SubscriberBaseWithPhotoState GetSubscriberBaseWithPhotoState(string serverId) {
            string subscriberQuery =
                @"SELECT s.*, s_ud.ud_photo_loaded, s_ud.ud_original_photo_loaded FROM subscriber s INNER JOIN subscriber_ud s_ud ON s.id = s_ud.ud_subscriber_id WHERE server_id = ?";
            string phoneListQuery = "SELECT * FROM subscriber_phone WHERE subscriber_server_id = ?";

            SubscriberBaseWithPhotoState res = null;
            lock(readLocker) {
                res = readConnection.Query<SubscriberBaseWithPhotoState>(subscriberQuery, serverId).FirstOrDefault();

                if(res != null) {
                    res.PhoneList = readConnection.Query<SubscriberPhone>(phoneListQuery, serverId);
                }
            }

            return res;
        }

        public Subscriber GetSubscriber(string serverId) {
            // Rows with a null fio are treated as missing, so the result is null for them as well
            // as for unknown ids.
            string query = "SELECT s.* FROM subscriber s WHERE s.fio IS NOT NULL AND server_id = ?";
            Subscriber res = null;
            lock(readLocker) {
                res = readConnection.Query<Subscriber>(query, serverId).FirstOrDefault();
            }

            return res;
        }

        public List<SubscriberBase> GetSubscriberBaseListByDepartmentServerId(string departmentServerId) {
            // Returns the department's named subscribers sorted alphabetically by fio. Rows with a
            // null fio are left out.
            string query = "SELECT s.id, s.server_id, s.fio, s.vip_type, s.ordi\n" +
"FROM subscriber s\n" +
"WHERE s.fio IS NOT NULL AND s.department_server_id = ?\n" +
"ORDER BY s.fio";
            lock (readLocker) {
                return readConnection.Query<SubscriberBase>(query, departmentServerId);
            }
        }

        public List<SubscriberBaseWithLastCalled> GetSubscriberLastCalledList() {
            // Returns the ten most recently called subscribers, newest first. The bound 10 fills
            // the LIMIT placeholder, and rows whose ud_last_called is NULL are excluded.
            string query = "SELECT s.id, s.server_id, s.fio, s.short_name, s.vip_type, s_ud.ud_last_called, d.name as department FROM subscriber s INNER JOIN subscriber_ud s_ud ON s.id = s_ud.ud_subscriber_id " +
"LEFT JOIN department d ON d.server_id = s.department_server_id " +
"WHERE s_ud.ud_last_called IS NOT NULL ORDER BY s_ud.ud_last_called DESC LIMIT ?";

            lock(readLocker) {
                return readConnection.Query<SubscriberBaseWithLastCalled>(query, 10);
            }
        }

        #region Making FTS requests
        /// <summary>
        /// Delegates to the Indexator, which uses the search connection rather than readConnection.
        /// </summary>
        public List<SubscriberForSearch> Search(CancellationToken ct, string searchQuery, Department department, int limit) {
            return indexator.Search(ct, searchQuery, department, limit);
        }

        public string SearchCleanText(string searchQuery) {
            return Indexator.CleanText(searchQuery);
        }

        private Indexator indexator;
        /// <summary>
        /// Keeps the "fts" table: rows are written through the owning storage's writeConnection
        /// under writeLocker, and searched through searchConnection under searchLocker. An fts
        /// rowid equals the subscriber's id, which is how search hits are mapped back to subscriber
        /// rows.
        /// </summary>
        internal class Indexator {
            private readonly DatabaseStorage databaseStorage;
            private object searchLocker;
            protected SQLiteConnection searchConnection;

            public Indexator(DatabaseStorage databaseStorage) {
                this.databaseStorage = databaseStorage;
            }

            /// <summary>
            /// Row shape for the server_id/name lookups in GetDict.
            /// </summary>
            private class Dict {
                [Column("server_id")]
                public string ServerId { set; get; }
                [Column("name")]
                public string Name { set; get; }
            }

            /// <summary>
            /// Maps server ids to cleaned names for the given table in a single IN query. An empty
            /// id list returns an empty map without querying. The table name is interpolated, so
            /// callers pass fixed names. ToDictionary throws if two rows share a server_id.
            /// </summary>
            private Dictionary<string, string> GetDict(string table, List<string> serverIds) {
                Dictionary<string, string> res = new Dictionary<string, string>();
                if(serverIds.Count > 0) {
                    lock(databaseStorage.readLocker) {
                        string query = $"SELECT server_id, name FROM {table} WHERE server_id IN ({GetQuestionsStr(serverIds.Count)})";
                        res = databaseStorage.readConnection.Query<Dict>(query, serverIds.ToArray()).ToDictionary(key => key.ServerId, value => CleanText(value.Name));
                    }
                }
                return res;
            }

            public void OpenDB() {
                // A dedicated connection lets searches hold searchLocker and be interrupted
                // without touching readLocker or the read connection.
                searchConnection = databaseStorage.CreateConnection();
                searchLocker = new object();
            }

            public void CloseDB() {
                if(searchConnection != null) {
                    searchConnection.Dispose();
                    searchConnection = null;
                }
            }

            /// <summary>
            /// One row per indexed subscriber. Id is the fts rowid and is set to the subscriber's
            /// id, so InsertOrReplace overwrites a subscriber's earlier entry.
            /// </summary>
            [Table("fts")]
            public class SubscriberForIndex {
                [Column("rowid"), PrimaryKey]
                public int Id { set; get; }
                [Column("fio")]
                public string Fio { set; get; }
                [Column("post")]
                public string Post { set; get; }
                [Column("org_unit_name")]
                public string OrgUnitName { set; get; }
                [Column("department")]
                public string Department { set; get; }
                [Column("phones")]
                public string Phones { set; get; }
                [Column("email")]
                public string Email { set; get; }
                [Column("vip_type")]
                public VipType VipType { set; get; }
                [Column("department_server_id")]
                public string DepartmentServerId { set; get; }
            }

            /// <summary>
            /// Normalizes text for indexing and matching. Non-word characters become spaces,
            /// whitespace runs collapse, spaces between digits are removed, the text is lowercased,
            /// ё becomes е and the ends are trimmed. Example: "Ёлкин-Пётр 8 (495) 12-34" becomes
            /// "ёлкин пётр 8 495 12 34", then "елкин петр 84951234". Null stays null.
            /// </summary>
            public static string CleanText(string text) {
                if(text == null)
                    return null;
                text = new Regex(@"\W", RegexOptions.Compiled).Replace(text, " ");
                text = new Regex(@"\s+", RegexOptions.Compiled).Replace(text, " ");
                // Joins digit groups so phone numbers are indexed and searched as one token.
                // Example: "8 495 12" becomes "849512".
                text = new Regex(@"(\d) (?=\d)", RegexOptions.Compiled).Replace(text, "$1");
                return text.ToLower().Replace("ё", "е").Trim();
            }

            /// <summary>
            /// Looks up department and organization unit names in two bulk queries, then writes one
            /// fts row per subscriber. Subscribers with an empty fio are skipped. Each row takes
            /// writeLocker separately instead of holding it for the whole batch.
            /// </summary>
            public void IndexSubscribers(List<SubscriberWithPhones> subscribers) {
                List<string> departmentServerIds = subscribers.Where(x => !string.IsNullOrEmpty(x.DepartmentServerId))
                    .Select(x => x.DepartmentServerId).Distinct().ToList();
                // Names from GetDict are already cleaned, so they are stored as they are.
                var departments = GetDict("department", departmentServerIds);

                List<string> organizationServerIds = subscribers.Where(x => !string.IsNullOrEmpty(x.OrganizationServerId))
                    .Select(x => x.OrganizationServerId).Distinct().ToList();
                var orgUnits = GetDict("organization_unit", organizationServerIds);

                foreach(SubscriberWithPhones subscriber in subscribers) {
                    if(string.IsNullOrEmpty(subscriber.Fio))
                        continue;

                    // A null id or an id with no matching row leaves the column null.
                    if(subscriber.DepartmentServerId == null || !departments.TryGetValue(subscriber.DepartmentServerId, out string department)) {
                        department = null;
                    }

                    if(subscriber.OrganizationServerId == null || !orgUnits.TryGetValue(subscriber.OrganizationServerId, out string orgUnitName)) {
                        orgUnitName = null;
                    }

                    SubscriberForIndex item = new SubscriberForIndex {
                        Id = subscriber.Id,
                        Fio = CleanText(subscriber.Fio),
                        Post = CleanText(subscriber.Post),
                        OrgUnitName = orgUnitName,
                        Department = department,
                        Phones = subscriber.PhoneList
                            .Where(x => !string.IsNullOrEmpty(x.Phone))
                            .Select(x => CleanText(x.Phone))
                            .Aggregate("", (i, j) => i + " " + j),
                        Email = CleanText(subscriber.Email),
                        VipType = subscriber.VipType,
                        DepartmentServerId = subscriber.DepartmentServerId
                    };
                    lock(databaseStorage.writeLocker) {
                        databaseStorage.writeConnection.InsertOrReplace(item);
                    }
                }
            }

            /// <summary>
            /// Builds an FTS5 MATCH expression from cleaned input. It is an OR of up to four
            /// alternatives: all words as prefixes at the start of a column, all words as prefixes
            /// anywhere, the words as a prefix phrase, and the exact words. Example: "ив пе" gives
            /// "(^ив* пе*) OR (ив* пе*) OR (ив* + пе*) OR (ив пе)". A single letter "и" gives only
            /// "(^и*)".
            /// </summary>
            private string CreateMatchQuery(string searchQuery) {
                string searchQueryCleaned = CleanText(searchQuery);
                // An input that cleans to an empty string has no words to match, so null is
                // returned.
                if(string.IsNullOrEmpty(searchQueryCleaned))
                    return null;
                string[] array = searchQueryCleaned.Split(' ');
                List<string> matchs = new List<string> {
                    "(^" + array.Select(x => x + "*").Aggregate((i, j) => i + " " + j) + ")",
                };
                // Single-character input drops the free prefix form, so one letter matches only at
                // the start of a column.
                if(searchQueryCleaned.Length > 1)
                    matchs.Add("(" + array.Select(x => x + "*").Aggregate((i, j) => i + " " + j) + ")");
                if(array.Length > 1)
                    matchs.Add("(" + array.Select(x => x + "*").Aggregate((i, j) => i + " + " + j) + ")");
                // The exact-word alternative is added only when at least one word has more than
                // one character.
                if(array.Any(x => x.Length > 1))
                    matchs.Add("(" + array.Aggregate((i, j) => i + " " + j) + ")");
                return matchs.Aggregate((i, j) => i + " OR " + j);
            }

            /// <summary>
            /// Returns null when cancellation is requested before the query or while it runs.
            /// Callers test ct themselves and return null in turn. searchLocker lets only one
            /// search query run on the search connection at a time.
            /// </summary>
            private List<T> MakeSearchQuery<T> (CancellationToken ct, string sql, params object[] args) where T : new() {
                if(ct.IsCancellationRequested)
                    return null;
                lock(searchLocker) {
                    var res = searchConnection.Query<T>(sql, args);
                    if(ct.IsCancellationRequested)
                        return null;
                    return res;
                }
            }

            /// <summary>
            /// Finds departments whose name in fts matches the query. An empty cleaned query gives
            /// an empty list and a cancelled search gives null.
            /// </summary>
            public List<Department> SearchDepartments(CancellationToken ct, string searchQuery) {
                string searchQueryCleaned = CreateMatchQuery(searchQuery);
                if(searchQueryCleaned == null)
                    return new List<Department>();
                // Asks SQLite to abort whatever statement is running on the search connection, so
                // a newer search is not held behind an older one waiting for searchLocker.
                searchConnection.Interrupt();

                // The column filter "department MATCH" restricts matching to the department column
                // of fts.
                string subscriberQueryWithLimit = @"SELECT DISTINCT department_server_id FROM fts WHERE department MATCH ?";
                var subscribersFts = MakeSearchQuery<SubscriberForIndex>(ct, subscriberQueryWithLimit, searchQueryCleaned);
                if(ct.IsCancellationRequested)
                    return null;

                if(subscribersFts.Count > 0) {
                    string queryS = @"SELECT * FROM department WHERE server_id IN (" + GetQuestionsStr(subscribersFts.Count) + ")";

                    var departments = MakeSearchQuery<Department>(ct, queryS, subscribersFts.Select(x => x.DepartmentServerId).ToArray());

                    return departments;
                } else {
                    return new List<Department>();
                }
            }

            /// <summary>
            /// Returns up to limit subscribers in relevance order. When a department is given, its
            /// members come first, then higher vip_type, then FTS5 rank with best first, then fio.
            /// An empty cleaned query gives an empty list and cancellation gives null.
            /// </summary>
            public List<SubscriberForSearch> Search(CancellationToken ct, string searchQuery, Department department, int limit) {
                string searchQueryCleaned = CreateMatchQuery(searchQuery);
                if(searchQueryCleaned == null)
                    return new List<SubscriberForSearch>();
                searchConnection.Interrupt();

                var vocabularyPercentOrder = "";
                if(department != null)
                    vocabularyPercentOrder = "CASE WHEN department_server_id = ? THEN 0 ELSE 1 END, ";
                // bm25 weighs the fts columns in their declared order. limit is an int, so
                // interpolating it adds only digits to the SQL.
                string subscriberQueryWithLimit = $@"SELECT rowid FROM fts WHERE fts MATCH ? AND rank MATCH 'bm25(100, 10, 5, 4, 3, 2)' ORDER BY {vocabularyPercentOrder} vip_type DESC, rank, fio LIMIT {limit}";
                var subscribersFts = MakeSearchQuery<SubscriberForIndex>(ct, subscriberQueryWithLimit, searchQueryCleaned, department?.ServerId);
                if(ct.IsCancellationRequested)
                    return null;

                List<SubscriberForSearch> res = new List<SubscriberForSearch>();

                if(subscribersFts.Count > 0) {
                    // The second query loads full rows by id; SQL does not keep the IN-list order,
                    // so order is restored below.
                    string queryS = subscriberForSearchQuery + " WHERE s.id IN (" + GetQuestionsStr(subscribersFts.Count) + ")";
                    var subscribersList = MakeSearchQuery<SubscriberForSearch>(ct, queryS, subscribersFts
                        .Select(x => x.Id.ToString()).ToArray());
                    if(ct.IsCancellationRequested)
                        return null;

                    // Rows are keyed by subscriber id and then re-read in fts order, so the
                    // relevance ordering survives.
                    var subscribers = subscribersList.ToDictionary(key => key.Id, Value => Value);

                    foreach(var item in subscribersFts) {
                        res.Add(subscribers[item.Id]);
                    }
                }

                return res;
            }

            /// <summary>
            /// Rewrites the cleaned unit name on the fts rows of every subscriber whose
            /// organization_server_id is this unit. It runs after the unit upsert, so renames reach
            /// search results.
            /// </summary>
            public void IndexOrganizationUnit(OrganizationUnit organizationUnit) {
                lock(databaseStorage.writeLocker) {
                    string query = $@"UPDATE fts SET org_unit_name = ? WHERE rowid IN (SELECT id FROM subscriber WHERE organization_server_id = ?)";
                    databaseStorage.writeConnection.Execute(query, CleanText(organizationUnit.Name), organizationUnit.ServerId);
                }
            }

            /// <summary>
            /// Same as IndexOrganizationUnit, for the department column and department_server_id.
            /// </summary>
            public void IndexDepartment(Department department) {
                lock(databaseStorage.writeLocker) {
                    string query = $@"UPDATE fts SET department = ? WHERE rowid IN (SELECT id FROM subscriber WHERE department_server_id = ?)";
                    databaseStorage.writeConnection.Execute(query, CleanText(department.Name), department.ServerId);
                }
            }

            /// <summary>
            /// Deletes fts rows through a subquery on subscriber, so it must run while the matching
            /// subscriber rows still exist. The doubled braces leave a literal "{0}" for
            /// ProcessCollectionPartially to fill. fieldName is interpolated, and the wrappers
            /// below pass fixed column names.
            /// </summary>
            private void DeleteByServerIds(string fieldName, List<string> serverIds) {
                string query = $@"DELETE FROM fts WHERE rowid IN (SELECT id FROM subscriber WHERE {fieldName} IN ({{0}}))";
                lock(databaseStorage.writeLocker) {
                    ProcessCollectionPartially(databaseStorage.writeConnection,
                    query, serverIds, databaseStorage.VariableNumberLimit);
                }
            }

            public void DeleteSubscribers(List<string> serverIds) {
                DeleteByServerIds("server_id", serverIds);
            }

            public void DeleteOrganizationUnits(List<string> serverIds) {
                DeleteByServerIds("organization_server_id", serverIds);
            }

            /// <summary>
            /// Removes the department's subscribers from search only; their subscriber rows stay in
            /// place.
            /// </summary>
            public void DeleteDepartments(List<string> serverIds) {
                DeleteByServerIds("department_server_id", serverIds);
            }
        }
        #endregion

        #region Get by params
        public List<SubscriberForSearch> GetSubscriberForSearch(string departmentServerId) {
            // Returns every named subscriber of one department in the search row shape. No ORDER
            // BY is applied.
            string query = subscriberForSearchQuery + " WHERE s.fio IS NOT NULL AND s.department_server_id = ?";
            lock (readLocker) {
                return readConnection.Query<SubscriberForSearch>(query, departmentServerId);
            }
        }

        public List<SubscriberForSearch> SearchSubscriberByShortName(string searchText) {
            // Substring match on short_name: the column goes through the registered tolower, while
            // the search text is used as given. A null text becomes "", which matches every named
            // subscriber with a non-null short_name.
            string query = subscriberForSearchQuery + " WHERE tolower(s.short_name) LIKE '%' || ? || '%' AND s.fio IS NOT NULL";
            lock(readLocker) {
                return readConnection.Query<SubscriberForSearch>(query, searchText ?? "");
            }
        }

        public List<SubscriberBase> GetSubscriberBaseListByOrganizationUnit(string organizationUnitServerId) {
            // Orders subscribers by higher vip_type first, then ordi, then fio.
            string query = "SELECT s.id, s.server_id, s.fio, s.short_name, s.vip_type, s.ordi \n" +
"FROM subscriber s \n" +
"WHERE s.fio IS NOT NULL AND s.organization_server_id = ? \n" +
"ORDER BY s.vip_type DESC, s.ordi, s.fio";
            lock(readLocker) {
                return readConnection.Query<SubscriberBase>(query, organizationUnitServerId);
            }
        }

        public List<PhoneType> GetPhoneTypes() {
            string query = "SELECT * FROM phone_type";
            lock(readLocker) {
                return readConnection.Query<PhoneType>(query);
            }
        }

        public List<Department> GetAllDepartments() {
            string query = "SELECT * FROM department";
            lock(readLocker) {
                return readConnection.Query<Department>(query);
            }
        }

        public List<Department> GetRootDepartments() {
            // Root departments are those with a null parent_id.
            string query = "SELECT * FROM department WHERE parent_id IS NULL";
            lock(readLocker) {
                return readConnection.Query<Department>(query);
            }
        }

        public Department GetDepartment(int id) {
            string query = "SELECT * FROM department WHERE id = ?";
            lock(readLocker) {
                return readConnection.Query<Department>(query, id).FirstOrDefault();
            }
        }

        public Department GetDepartment(string serverId) {
            string query = "SELECT * FROM department WHERE server_id = ?";
            lock(readLocker) {
                return readConnection.Query<Department>(query, serverId).FirstOrDefault();
            }
        }

        public Department GetDepartmentByGroupId(string groupId) {
            string query = "SELECT * FROM department WHERE group_id = ?";
            lock(readLocker) {
                return readConnection.Query<Department>(query, groupId).FirstOrDefault();
            }
        }

        public List<Department> GetDirectChildsOfDepartment(string serverId) {
            // Direct children only; parent_id is compared with the parent's server id.
            string query = "SELECT * FROM department WHERE parent_id = ?";
            lock(readLocker) {
                return readConnection.Query<Department>(query, serverId);
            }
        }

        public List<Department> GetDepartmentsBySearchQuery(CancellationToken ct, string searchQuery) {
            return indexator.SearchDepartments(ct, searchQuery);
        }

        public OrganizationUnit GetOrganizationUnit(int id) {
            string query = "SELECT * FROM organization_unit WHERE id = ?";
            lock(readLocker) {
                return readConnection.Query<OrganizationUnit>(query, id).FirstOrDefault();
            }
        }

        public OrganizationUnit GetOrganizationUnit(string serverId) {
            string query = "SELECT * FROM organization_unit WHERE server_id = ?";
            lock(readLocker) {
                return readConnection.Query<OrganizationUnit>(query, serverId).FirstOrDefault();
            }
        }

        public List<OrganizationUnit> GetRootOrganizationUnitsByGroupId(string groupId) {
            // Only root units of the group are returned, meaning those with a null parent_id.
            string query = "SELECT * FROM organization_unit WHERE group_id = ? AND parent_id IS NULL";
            lock(readLocker) {
                return readConnection.Query<OrganizationUnit>(query, groupId);
            }
        }

        /// <summary>
        /// Returns every unit of the group as a flat list. All roots come first, then each root's
        /// subtree depth-first in ordi order. Example: roots A and B, where A has child A1 with
        /// child A1a, give A, B, A1, A1a, then B's descendants. With getSubscribers, each unit's
        /// subscribers are loaded, one query per unit.
        /// </summary>
        public List<OrganizationUnit> GetOrganizationUnitsByGroupId(string groupId, bool getSubscribers = false) {
            var rootOrgUnit = GetRootOrganizationUnitsByGroupId(groupId);
            var resultList = new List<OrganizationUnit>();
            if(!rootOrgUnit.Any())
                return resultList;

            if(getSubscribers) {
                foreach(var rootUnit in rootOrgUnit) {
                    rootUnit.Subscribers = GetSubscriberBaseListByOrganizationUnit(rootUnit.ServerId);
                }
            }

            resultList.AddRange(rootOrgUnit);
            foreach(var item in rootOrgUnit) {
                GetOrganizationUnitsRecursive(item.ServerId, resultList, getSubscribers);
            }


            return resultList;
        }

        /// <summary>
        /// Appends each child right before recursing into it, so every parent precedes its own
        /// descendants.
        /// </summary>
        private void GetOrganizationUnitsRecursive(string serverId, List<OrganizationUnit> resultList, bool getSubscribers) {
            var list = GetDirectChildsOfOrganizationUnits(serverId);
            foreach(var unit in list) {
                if(getSubscribers) {
                    unit.Subscribers = GetSubscriberBaseListByOrganizationUnit(unit.ServerId);
                }

                resultList.Add(unit);
                GetOrganizationUnitsRecursive(unit.ServerId, resultList, getSubscribers);
            }
        }

        public List<OrganizationUnit> GetDirectChildsOfOrganizationUnits(string serverId) {
            string query = "SELECT ou.* FROM organization_unit ou WHERE parent_id = ? ORDER BY ou.ordi";
            lock(readLocker) {
                return readConnection.Query<OrganizationUnit>(query, serverId);
            }
        }
        #endregion

        #region Get Sync tag
        public User GetUserProfileData() {
            // Only the first row of the user table is returned, or null if the table is empty.
            string query = @"SELECT * FROM user";
            lock (readLocker) {
                return readConnection.Query<User>(query).FirstOrDefault();
            }
        }

        /// <summary>
        /// Key under which the sync key is stored through the base class's last-modified values.
        /// </summary>
        private const string syncKeyTag = "syncKey";
        public string GetSyncKey() {
            return GetLastModified(syncKeyTag);
        }

        public void SetSyncKey(string syncKey) {
            SetLastModified(syncKeyTag, syncKey);
        }
        #endregion

        #region Deleting
        /// <summary>
        /// The fts rows go first, since that delete looks up subscribers by department. The
        /// department rows are then deleted in batches sized by VariableNumberLimit.
        /// </summary>
        public void DeleteDepartments(List<string> departmentServerIds) {
            indexator.DeleteDepartments(departmentServerIds);
            string query = @"DELETE FROM department WHERE server_id IN ({0})";
            lock(writeLocker) {
                ProcessCollectionPartially(writeConnection,
                    query, departmentServerIds, VariableNumberLimit);
            }
        }
        #endregion

        #region Upsert
        /// <summary>
        /// For each subscriber, the upsert and the removal of old phones share one hold of
        /// writeLocker, and each new phone is then inserted under its own lock. Phones are replaced
        /// as a whole set. Indexing runs once after the whole batch is stored.
        /// </summary>
        public void UpsertSubscribersWithPhones(List<SubscriberWithPhones> subscribers) {
            foreach(SubscriberWithPhones subscriber in subscribers) {
                lock(writeLocker) {
                    UpsertByServerId(subscriber);
                    string queryDelete = @"DELETE FROM subscriber_phone WHERE subscriber_server_id = ?";
                    writeConnection.Execute(queryDelete, subscriber.ServerId);
                }

                foreach(var phone in subscriber.PhoneList) {
                    // Links each phone to its owner by setting SubscriberServerId on the caller's
                    // phone objects before insert.
                    phone.SubscriberServerId = subscriber.ServerId;
                    lock(writeLocker) {
                        writeConnection.Insert(phone);
                    }
                }
            }
            indexator.IndexSubscribers(subscribers);
        }

        public void UpsertSubscriber(Subscriber subscriber) {
            lock(writeLocker) {
                UpsertByServerId(subscriber);
            }
        }

        private void DeleteByServerIds(string table, List<string> serverIds) {
            // Same doubled-brace "{0}" placeholder as the Indexator version. The table name comes
            // from fixed strings in this class.
            string query = $@"DELETE FROM {table} WHERE server_id IN ({{0}})";
            lock(writeLocker) {
                ProcessCollectionPartially(writeConnection,
                query, serverIds, VariableNumberLimit);
            }
        }

        public void DeleteSubscribers(List<string> serverIds) {
            // The fts rows are deleted first, because that delete looks up the subscriber rows
            // removed next.
            indexator.DeleteSubscribers(serverIds);
            DeleteByServerIds("subscriber", serverIds);
        }

        public void UpdatePhoneTypes(List<PhoneType> phoneTypes) {
            // Upserts every given type, then deletes rows whose server_id is not in the list, so
            // the table ends up matching the input. The steps run inside ExecuteInTransaction.
            ExecuteInTransaction(() => {
                foreach(PhoneType phoneType in phoneTypes) {
                    lock(writeLocker) {
                        UpsertByServerId(phoneType);
                    }
                }

                string queryDelete = @"DELETE FROM phone_type WHERE server_id NOT IN (" + GetQuestionsStr(phoneTypes.Count) + ")";
                writeConnection.Execute(queryDelete, phoneTypes.Select(x => x.ServerId).ToArray());
            });
        }

        public void UpsertDepartments(List<Department> departments) {
            foreach(Department department in departments) {
                lock(writeLocker) {
                    UpsertByServerId(department);
                }
                // Refreshes the department name in fts right after each upsert.
                indexator.IndexDepartment(department);
            }
        }

        public void RemoveDepartments(List<string> serverIds) {
            // Same effect as DeleteDepartments: fts rows are removed first, then the department
            // rows.
            indexator.DeleteDepartments(serverIds);
            DeleteByServerIds("department", serverIds);
        }

        public void UpsertOrganizationUnits(List<OrganizationUnit> organizationUnits) {
            foreach(OrganizationUnit organizationUnit in organizationUnits) {
                lock(writeLocker) {
                    UpsertByServerId(organizationUnit);
                }
                indexator.IndexOrganizationUnit(organizationUnit);
            }
        }

        public void RemoveOrganizationUnits(List<string> serverIds) {
            indexator.DeleteOrganizationUnits(serverIds);
            DeleteByServerIds("organization_unit", serverIds);
        }

        /// <summary>
        /// Removes organization units whose group_id is not used by any department. If no
        /// department has a group_id, the method returns and removes nothing. Units with a NULL
        /// group_id are never selected, since NULL NOT IN (...) is not true in SQL.
        /// </summary>
        public void ClearUnnecessaryOrganizationUnits() {
            string query = "SELECT DISTINCT d.group_id FROM department d WHERE group_id IS NOT NULL";
            List<string> organizationUnitServerIds;
            lock(readLocker) {
                organizationUnitServerIds = readConnection.Query<Department>(query).Select(x => x.GroupId).ToList();
            }

            if(organizationUnitServerIds.Count == 0) {
                return;
            }

            string sqlQuery = $@"SELECT * FROM organization_unit WHERE group_id NOT IN ({GetQuestionsStr(organizationUnitServerIds.Count)})";
            var missingDepartment = readConnection.Query<OrganizationUnit>(sqlQuery, organizationUnitServerIds.ToArray());
            // Goes through RemoveOrganizationUnits, so these units' subscribers are also removed
            // from fts.
            RemoveOrganizationUnits(missingDepartment.Select(x => x.ServerId).ToList());
        }

        public void UpdateLastCalled(int subscriberId, DateTime? lastCalled) {
            // Only updates an existing subscriber_ud row; a subscriber without one is left
            // unchanged. Passing null clears the value and drops the subscriber from
            // GetSubscriberLastCalledList.
            string query = @"UPDATE subscriber_ud SET ud_last_called = ? WHERE ud_subscriber_id = ?";
            lock(writeLocker) {
                writeConnection.Execute(query, lastCalled, subscriberId);
            }
        }

        public void UpsertUserDataByServerId(User user) {
            lock(writeLocker) {
                UpsertByServerId(user);
            }
        }

        public void UpdateUserPicSyncState(SyncState syncState) {
            // No WHERE clause, so every row of the user table is updated.
            string query = @"UPDATE user SET pic_sync_state = ?";
            lock(writeLocker) {
                writeConnection.Execute(query, (int)syncState);
            }
        }

        public void UpdateUserOriginalPicSyncState(SyncState syncState) {
            string query = @"UPDATE user SET original_pic_sync_state = ?";
            lock (writeLocker) {
                writeConnection.Execute(query, (int)syncState);
            }
        }

        public SyncState GetUserPicSyncState() {
            // Reads pic_sync_state from the first row returned, converted to SyncState.
            string query = @"SELECT pic_sync_state FROM user";
            lock (readLocker) {
                return readConnection.ExecuteScalar<SyncState>(query);
            }
        }

        public SyncState GetUserOriginalPicSyncState() {
            string query = @"SELECT original_pic_sync_state FROM user";
            lock (readLocker) {
                return readConnection.ExecuteScalar<SyncState>(query);
            }
        }
        #endregion

        #region Picture storage
        /// <summary>
        /// Handles the regular photo: the file is named by the subscriber server id under
        /// PathToPhotos, and its state lives in ud_photo_loaded. The members are virtual so
        /// OriginalPhotoStorage can swap the file name, state column and URL while shared code uses
        /// either type.
        /// </summary>
        public class PhotoStorage {
            protected readonly DatabaseStorage databaseStorage;

            public PhotoStorage(DatabaseStorage databaseStorage) {
                this.databaseStorage = databaseStorage;
            }

            public virtual string GetPath(string subscriberServerId) {
                return System.IO.Path.Combine(Storage.Instance.PathToPhotos, subscriberServerId);
            }

            public virtual void Delete(string subscriberServerId) {
                StorageHelper.SafeEraseFile(GetPath(subscriberServerId));
            }

            public virtual void UpdateDownloadState(SubscriberBase subscriber, DownloadState downloadState) {
                string query = "UPDATE subscriber_ud SET ud_photo_loaded = ? WHERE ud_subscriber_id = ?";
                lock(databaseStorage.writeLocker) {
                    databaseStorage.writeConnection.Execute(query, downloadState, subscriber.Id);
                }
            }

            /// <summary>
            /// Writes the state to the database, then mirrors it onto the in-memory object. The
            /// first call is virtual, so an OriginalPhotoStorage instance reaches its own column.
            /// </summary>
            public virtual void UpdateDownloadState(SubscriberBaseWithPhotoState subscriber, DownloadState downloadState) {
                UpdateDownloadState((SubscriberBase)subscriber, downloadState);
                subscriber.PhotoLoaded = downloadState;
            }

            public virtual string GetUrl(SubscriberBaseWithPhotoState subscriber) {
                return subscriber.PhotoUrl;
            }

            /// <summary>
            /// Run from OpenDB; changes DownloadingNow to NotLoaded and leaves other states
            /// unchanged.
            /// </summary>
            public void ResetPhotoDownloadState() {
                string query = @"UPDATE subscriber_ud SET ud_photo_loaded = ? WHERE ud_photo_loaded = ?";
                lock(databaseStorage.writeLocker) {
                    databaseStorage.writeConnection.Execute(query, DownloadState.NotLoaded, DownloadState.DownloadingNow);
                }
            }
        }

        /// <summary>
        /// The original-size photo: stored as "original_" plus the server id in the same folder,
        /// with its state in ud_original_photo_loaded and its URL from OriginalPhotoUrl.
        /// </summary>
        public class OriginalPhotoStorage : PhotoStorage {
            public OriginalPhotoStorage(DatabaseStorage databaseStorage) : base(databaseStorage) { }

            public override string GetPath(string subscriberServerId) {
                return System.IO.Path.Combine(Storage.Instance.PathToPhotos, "original_" + subscriberServerId);
            }

            public override void UpdateDownloadState(SubscriberBase subscriber, DownloadState downloadState) {
                string query = "UPDATE subscriber_ud SET ud_original_photo_loaded = ? WHERE ud_subscriber_id = ?";
                lock (databaseStorage.writeLocker) {
                    databaseStorage.writeConnection.Execute(query, downloadState, subscriber.Id);
                }
            }

            public override void UpdateDownloadState(SubscriberBaseWithPhotoState subscriber, DownloadState downloadState) {
                UpdateDownloadState((SubscriberBase)subscriber, downloadState);
                subscriber.OriginalPhotoLoaded = downloadState;
            }

            public override string GetUrl(SubscriberBaseWithPhotoState subscriber) {
                return subscriber.OriginalPhotoUrl;
            }

            /// <summary>
            /// The original-photo counterpart of ResetPhotoDownloadState, also called from OpenDB.
            /// </summary>
            public void ResetOriginalPhotoDownloadState() {
                string query = @"UPDATE subscriber_ud SET ud_original_photo_loaded = ? WHERE ud_original_photo_loaded = ?";
                lock (databaseStorage.writeLocker) {
                    databaseStorage.writeConnection.Execute(query, DownloadState.NotLoaded, DownloadState.DownloadingNow);
                }
            }
        }

        /// <summary>
        /// Created once in the constructor and shared by all callers of this storage.
        /// </summary>
        public PhotoStorage photoStorage { get; private set; }

        public OriginalPhotoStorage originalPhotoStorage { get; private set; }

        #endregion

        #region Search History
        public SearchHistoryManager SubscriberSearchHistoryManager { get; private set; }
        public SearchHistoryManager OrderSearchHistoryManager { get; private set; }
        /// <summary>
        /// Builds a new manager on each call, keyed "document_global" when folderId is null or
        /// empty and "document_folder_" plus the id otherwise. Managers built for the same folder
        /// use the same key.
        /// </summary>
        public SearchHistoryManager CreateDocumentSearchHistoryManager(string folderId) {
            return new SearchHistoryManager(string.IsNullOrEmpty(folderId) ? "document_global" : $"document_folder_{folderId}", readLocker, readConnection, writeLocker, writeConnection);
        }

        #endregion
    }
}
