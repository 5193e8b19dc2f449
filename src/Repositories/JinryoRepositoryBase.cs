/*
 * Base for repositories that work per saup: the database name is "jinryo" followed by the
 * constructor's saup, and GetDB opens a connection to that database.
 */
using CommonLib.Databases;
using wellaRia.Database;

namespace wellaRia.Repositories {
  public abstract class JinryoRepositoryBase {
    /// <summary>
    /// Set only in the constructor, so one instance always targets one database.
    /// </summary>
    private readonly string saup;

    protected string Database {
      get {
        return "jinryo" + Saup;
      }
    }

    protected string Saup {
      get {
        return saup;
      }
    }

    protected IDatabase GetDB() {
      return DbUtils.Create(Database);
    }
    public JinryoRepositoryBase(string saup) {
      this.saup = saup;
    }

  }
}
