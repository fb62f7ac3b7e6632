/*
 * Builds the local SQLite schema by creating the tables for the mapped classes and then adding
 * triggers and a full-text table. Inserting a subscriber creates its companion subscriber_ud row.
 * Changing either photo URL writes a fixed value into the matching loaded column of that row.
 * Deleting a subscriber calls the DeletePhoto SQL function with its server id. The triggers name
 * subscriber and subscriber_ud, so the tables are created before the Execute calls.
 */
using PhoneBook.Core.Private;
using SQLite;
using Utility;

namespace PhoneBook.Core
{
    class Creation : DbCreationBase
    {
        public override void CreateDbStructure(SQLiteConnection connection)
        {
            connection.CreateTable<User>();
            connection.CreateTable<PhoneType>();
            connection.CreateTable<Department>();
            connection.CreateTable<OrganizationUnit>();

            connection.CreateTable<Subscriber>();
            connection.CreateTable<SubscriberPhone>();
            connection.CreateTable<SubscriberUserData>();

            connection.Execute(@"
CREATE TRIGGER 'subscriber_ud_creation_trigger'
 AFTER INSERT ON subscriber
FOR EACH ROW
BEGIN
 INSERT INTO subscriber_ud (ud_subscriber_id) VALUES(new.id);
END;
");

            //PHOTO
            //хак, нужный, когда пришла пустая ссылка с сервера на фото, хотя старая была не пустая, или наоборот. Иначе бы каждый раз в таких случаях мы пытались грузить фото
            connection.Execute($@"
CREATE TRIGGER 'subscriber_update_photo_trigger'
 AFTER UPDATE ON subscriber
FOR EACH ROW WHEN new.photo_url <> old.photo_url OR (new.photo_url IS NOT NULL and old.photo_url IS NULL) OR (new.photo_url IS NULL and old.photo_url IS NOT NULL)
BEGIN
 UPDATE subscriber_ud SET ud_photo_loaded = {4} WHERE ud_subscriber_id = new.id;
END;
");
            // A plain <> yields NULL, not true, when either URL is NULL, so the two extra clauses
            // are what catch a change from or to NULL. An unchanged URL, NULL included, leaves the
            // column alone.
            connection.Execute($@"
CREATE TRIGGER 'subscriber_update_original_trigger'
 AFTER UPDATE ON subscriber
FOR EACH ROW WHEN new.original_photo_url <> old.original_photo_url OR (new.original_photo_url IS NOT NULL and old.original_photo_url IS NULL) OR (new.original_photo_url IS NULL and old.original_photo_url IS NOT NULL)
BEGIN
 UPDATE subscriber_ud SET ud_original_photo_loaded = {4} WHERE ud_subscriber_id = new.id;
END;
");

            // DeletePhoto is not a built-in SQLite function, so it has to be registered on the
            // connection before any subscriber row is deleted, or the delete fails.
            connection.Execute(@"
CREATE TRIGGER 'subscriber_delete_trigger'
 AFTER DELETE ON subscriber
FOR EACH ROW
BEGIN
 SELECT DeletePhoto(old.server_id);
END;
");

            // The column names match SubscriberForSearch. vip_type and department_server_id are
            // stored with each row but marked UNINDEXED, so MATCH queries never search them.
            connection.Execute("CREATE VIRTUAL TABLE fts USING fts5(fio, post, department, org_unit_name, phones, email, vip_type UNINDEXED, department_server_id UNINDEXED)");

        }
    }
}
