using System;
using MySql.Data.MySqlClient;

namespace ReaderUtils
{
    /// <summary>
    /// The data sources that rows are copied from, in the table data_source, on an open connection
    /// that the caller opens and closes.
    /// </summary>
    public class SourceTracking
    {
        public enum SourceType
        {
            Google
        }

        private readonly MySqlConnection connection;
        private readonly string table;

        /// <param name="tablePrefix">put before data_source; empty for the plain table</param>
        public SourceTracking(MySqlConnection connection, string tablePrefix)
        {
            this.connection = connection;
            this.table = tablePrefix + "data_source";
        }

        /// <summary>The ID of the named source, inserted the first time it is asked for.</summary>
        public int GetSourceId(string name, string provider, SourceType type, string url, string notes)
        {
            using (MySqlCommand command = new MySqlCommand("SELECT ID FROM " + this.table + " WHERE name=@name", this.connection))
            {
                command.Parameters.AddWithValue("@name", name);
                object id = command.ExecuteScalar();
                if (null != id)
                {
                    return Convert.ToInt32(id);
                }

                command.CommandText = "INSERT INTO " + this.table + " (name, provider, type, url, notes) VALUES (@name, @provider, @type, @url, @notes)";
                command.Parameters.AddWithValue("@provider", provider);
                command.Parameters.AddWithValue("@type", type.ToString());
                command.Parameters.AddWithValue("@url", url);
                command.Parameters.AddWithValue("@notes", notes);
                command.ExecuteNonQuery();
                return (int)command.LastInsertedId;
            }
        }
    }
}
