/*
 * Supplies token request credentials: the current YKiho as user name, a password fetched from
 * CsRepostiory on each read, and a client id and secret chosen by whether the connection is
 * MariaDB.
 */
using wellaRia.Repositories;

namespace wellaRia.Models
{
    public class TokenInfo
    {
        private bool IsMariaDB => Program.Setup.ConnectionInfo.IsMariaDB;

        public string UserName => Program.CurrentYKiho;
        public string Password => new CsRepostiory().GetTokenPassword();

        public string ClientId => IsMariaDB ? Properties.Settings.Default.OAUTH_CLIENTID_ECLICK : Properties.Settings.Default.OAUTH_CLIENTID_NEWCLICK;
        public string ClientSecret => IsMariaDB ? Properties.Settings.Default.OAUTH_CLIENTSECRET_ECLICK : Properties.Settings.Default.OAUTH_CLIENTSECRET_NEWCLICK;

        public TokenInfo()
        {
        }
    }
}
