using CommonLib.Databases;
using wellaRia.Database;

namespace wellaRia.Repositories
{
    public abstract class RepositoryBase
    {
        protected string Database { get; set; }
        protected string Table { get; set; }

        /// <summary>
        /// Written to kd_test, kl_test and ke_test: 1 in test mode, else 0.
        /// </summary>
        protected int TestIndex => Program.IsTest ? 1 : 0;

        protected IDatabase GetDB()
        {
            return DbUtils.Create(Database);
        }
    }
}
