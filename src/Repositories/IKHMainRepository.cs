/*
 * Exposes a date string and five repositories as read-only properties for code that needs them
 * together.
 */
namespace wellaRia.Repositories
{
    public interface IKHMainRepository
    {
        string Ymd { get; }
        JkRepository JkRepository { get; }
        YsRepository YsRepository { get; }
        BrRepository BrRepository { get; }
        KtRepository KtRepository { get; }
        DoctorRepository DoctorRepository { get; }
    }
}
