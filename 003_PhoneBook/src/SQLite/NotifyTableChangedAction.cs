/*
 * Table change kinds insert, update and delete, zero to two.
 */
using System.Web;

namespace SQLite
{
    public enum NotifyTableChangedAction
    {
        Insert,
        Update,
        Delete,
    }
}
