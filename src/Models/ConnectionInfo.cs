/*
 * Reads the server, the port and a database-type flag from the ini file when the object is
 * constructed. The constructor's call order matters: the database-type flag is set first because
 * the default port depends on it.
 */
namespace wellaRia.Models
{
    public class ConnectionInfo
    {
        private void SetIsMariaDB()
        {
            this.IsMariaDB = Program.IniManager.Read("0002", "05") == "4";
        }

        private void SetServer()
        {
            this.Server = Program.IniManager.Read("0002", "02");
        }

        /// <summary>
        /// An unparsable or missing value leaves port at 0, which selects a default. MariaDB gives
        /// 3106 and any other setting gives 3306. An explicit nonzero value, even a negative one,
        /// is kept as read.
        /// </summary>
        private void SetPort()
        {
            int.TryParse(Program.IniManager.Read("0002", "106"), out int port);

            if (port == 0)
            {
                this.Port = this.IsMariaDB ? 3106 : 3306;
            }
            else
            {
                this.Port = port;
            }
        }

        public ConnectionInfo()
        {
            this.SetIsMariaDB();
            this.SetServer();
            this.SetPort();
        }

        public string Server { get; set; }

        public int Port { get; set; }

        public bool IsMariaDB { get; set; }
    }
}
