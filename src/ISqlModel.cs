/*
 * Contract for models that count, update, insert and delete their own row through an open SQLite
 * connection.
 */
using Mono.Data.Sqlite;

namespace Org.Fenvivel.JwPlanner
{
    public interface ISqlModel
    {
        bool HasAny(SqliteConnection db);
        void Update(SqliteConnection db);
        void Insert(SqliteConnection db);
        void Remove(SqliteConnection db);
    }
}
