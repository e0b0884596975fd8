/*
 * Stores a heartbeat for this machine in the MySQL table agent_status, stamped with the server's
 * NOW(). REPLACE INTO swaps out any row sharing a key with the new one, so with agent as that key
 * each machine keeps one current row.
 */
using System;
using MySql.Data.MySqlClient;

namespace ReaderUtils
{
    /// <summary>
    /// Records this agent's latest heartbeat in agent_status, one row per agent (the machine's
    /// name). Without a database, HeartBeat writes nothing.
    /// </summary>
    public class AgentStatus
    {
        /// <summary>
        /// Null only through the parameterless constructor, which makes HeartBeat a no-op.
        /// </summary>
        private readonly string connectionString;

        public AgentStatus()
        {
        }

        public AgentStatus(string server, int port, string database, string userid, string password)
        {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder();
            builder.Server = server;
            builder.Port = (uint)port;
            builder.Database = database;
            builder.UserID = userid;
            builder.Password = password;
            this.connectionString = builder.ConnectionString;
        }

        /// <summary>A failure is logged, never thrown.</summary>
        public void HeartBeat(bool ok, string message, int interval)
        {
            if (null == this.connectionString)
            {
                return;
            }

            try
            {
                // Both are disposed when the block ends, on failure too; the connection opens only
                // after every parameter is bound.
                using (MySqlConnection connection = new MySqlConnection(this.connectionString))
                using (MySqlCommand command = new MySqlCommand("REPLACE INTO agent_status (agent, ok, message, intervalMinutes, beat) " +
                    "VALUES (@agent, @ok, @message, @interval, NOW())", connection))
                {
                    command.Parameters.AddWithValue("@agent", Environment.MachineName);
                    command.Parameters.AddWithValue("@ok", ok);
                    command.Parameters.AddWithValue("@message", message);
                    command.Parameters.AddWithValue("@interval", interval);
                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // Connect or query errors, such as an unreachable server or a missing table, end
                // here, so callers need no try.
                ErrorLog.Log(ErrorLogType.WEB, string.Format("Heartbeat: {0}", ex.Message));
            }
        }
    }
}
